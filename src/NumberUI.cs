/// <summary> The same counting label, under the name the int counters use. </summary>
public class NumberUI : NumberLongUI
{
}
