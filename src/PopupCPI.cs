/*
 * Lists the promoted apps of the chosen kind in a scroll view, rebuilding the pooled items each
 * time the popup opens.
 */
using UnityEngine;
using System.Collections;

public class PopupCPI : PopupBase
{
  public GameObject btn_close;
  public UIScrollView sv;
  public UITable table;
  public PoolManager pool;
  /// <summary>
  /// Must be set before opening, because OpenPopup reads it to pick the list.
  /// </summary>
  [HideInInspector] public Kiwi_CPI.KIND kind;

  void Start()
  {
    UIEventListener.Get(btn_close).onClick = ClickClose;
  }

  void ClickClose(GameObject go)
  {
    // 사운드
    KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

    // Broadcasts the close events instead of calling Close directly.
    ClosePopup();
  }

  public override void OpenPopup()
  {
    base.OpenPopup();

    pool.DeActiveAll();

    var list = Kiwi_CPI.Instance.GetActiveList(kind);

    for (int i = 0; i < list.Count; i++)
    {
      MakeItem(i, list[i]);
    }

    StartCoroutine(IE_ResetPosition());
  }

  IEnumerator IE_ResetPosition()
  {
    // Delayed one frame so the newly activated items exist before the table is repositioned and
    // the scroll view is reset.
    yield return null;

    table.Reposition();
    sv.ResetPosition();
  }

  void MakeItem(int index, CPIAppData data)
  {
    GameObject item = pool.GetObject(true);
    CPIItem cpi_item = item.GetComponent<CPIItem>();

    item.name = string.Format("cpi_{0}", index);

    cpi_item.SetItem(data);
  }
}
