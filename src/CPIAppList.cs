/*
 * Plain data holders for the deserialized CPI title-data payload and the TOC list response, which
 * are later turned into CPIAppData entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPIAppList
{
  public bool alliance = false;
  public int reward = 0;
  public List<CPIAppData> list = new List<CPIAppData>();
}

public class TOCList
{
  public List<TOCData> list;
}

public class TOCData
{
  public int Result = 0;
  public string AppName = string.Empty;
  public string Package = string.Empty;
  public string Icon = string.Empty;
  public string Featured = "0";
}
