/*
 * Collects cross-promotion app entries from two sources and serves filtered lists to the popup.
 * Title data under the CPI key is parsed into cpi_data_list and each icon is downloaded into
 * icon_texture_dic; when alliance is set, a second list is fetched over HTTP into toc_data_list.
 * GetActiveList picks one of the two lists by KIND. A successful installed-package check for an
 * app in toc_data_list triggers a SetPoint request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class Kiwi_CPI : MonoBehaviour 
{
  public enum KIND
  {
    CPI,
    TOC,
  }

  #region + Instance
  static Kiwi_CPI instance = null;

  public static Kiwi_CPI Instance
  {
    get { return Kiwi_CPI.instance; }
  }

  void Awake()
  {
    // The last instance to wake becomes the shared one; Instance is null before any Awake runs.
    instance = this;
  }

  #endregion

  const string key = "CPI";
  /// <summary>
  /// Reward read from title data, copied into every TOC entry built afterwards.
  /// </summary>
  ObscuredInt reward = 0;
  public List<CPIAppData> app_data_list = new List<CPIAppData>();
  public List<CPIAppData> cpi_data_list = new List<CPIAppData>();
  public List<CPIAppData> toc_data_list = new List<CPIAppData>();
  public Dictionary<string, Texture2D> icon_texture_dic = new Dictionary<string, Texture2D>();
  string toc_url = "http://toc-exchange.example/GetList.php?";

  void Start()
  {
    EventManager.AddListener<string, bool>(KiwiAOS_Utility.EVENT.CHECK_PACKAGE_RESULT, CheckPackageResult);
    EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.GetTitleData, ResponseTitleData);
  }

  void CheckPackageResult(string package_id, bool is_success)
  {
    if(is_success)
    {
      CheckTOC(package_id);
    }
  }

  /// <summary>
  /// Also overwrites app_data_list with the chosen list as a side effect. An entry is returned only
  /// if it is active, its locale list contains Global or the selected language name, and its icon
  /// has finished downloading; for example, an active Korean-only entry with a cached icon appears
  /// only while selectLanguage is Korean.
  /// </summary>
  public List<CPIAppData> GetActiveList(KIND kind)
  {
    switch(kind)
    {
      case KIND.CPI: app_data_list = cpi_data_list; break;
      case KIND.TOC: app_data_list = toc_data_list; break;
    }

    List<CPIAppData> list = new List<CPIAppData>();

    if (app_data_list == null)
      return list;

    for (int i = 0; i < app_data_list.Count; i++)
    {
      if (app_data_list[i].isActive == false)
        continue;

      if (app_data_list[i].locale.Contains("Global") || app_data_list[i].locale.Contains(GlobalOption.Instance.selectLanguage.ToString()))
      {
        if (icon_texture_dic.ContainsKey(app_data_list[i].package_id))
          list.Add(app_data_list[i]);
      }
    }

    return list;
  }
  
  void ResponseTitleData()
  {
    // A parse failure or a missing CPI key leaves all existing lists unchanged.
    if (PlayFabCenter.titleDataList == null)
      return;

    CPIAppList cpi_app_list = null;

    if (PlayFabCenter.titleDataList.ContainsKey(key))
    {
      try
      {
        cpi_app_list = JsonReader.Deserialize<CPIAppList>(PlayFabCenter.titleDataList[key]);
      }

      catch (Exception)
      {
        cpi_app_list = null;
        return;
      }
    }
    
    if (cpi_app_list == null)
      return;

    cpi_data_list = cpi_app_list.list;

    for (int i = 0; i < cpi_data_list.Count; i++)
    {
      StartCoroutine(IE_WebImage(cpi_data_list[i].package_id, cpi_data_list[i].icon_url));
    }

    // Set before GetTOC is called, so TOC entries built from the response carry this reward.
    reward = cpi_app_list.reward;

    if (cpi_app_list.alliance)
      GetTOC();
  }

  void GetTOC()
  {
    string url = string.Format("{0}Type={1}&ID={2}&MyPackage={3}&User={4}", toc_url, "GetList_V2", "YOUR_TOC_ID", Kiwi_Common.Instance.bundleIdentifier, PlayFabManager.Instance.PlayFabId);

    StartCoroutine(IE_GetTOC(url));
  }

  IEnumerator IE_GetTOC(string url)
  {
    WWW www = new WWW(url);
    yield return www;

    if(www.isDone)
    {
      SerializeTOC(www.text);
    }
  }

  void SerializeTOC(string text)
  {
    if (string.IsNullOrEmpty(text))
      return;

    TOCList list = null;

    try
    {
      list = JsonReader.Deserialize<TOCList>(text);
    }

    catch (Exception)
    {
      // Null makes GetActiveList return an empty list for TOC and makes CheckTOC ignore package
      // results.
      toc_data_list = null;
      return;
    }

    List<TOCData> temp = list.list;

    toc_data_list = new List<CPIAppData>();

    for (int i = 0; i < temp.Count; i++)
    {
      // Entries without a package id are dropped, because the package id keys both the icon cache
      // and the install check.
      if (string.IsNullOrEmpty(temp[i].Package))
        continue;

      StartCoroutine(IE_WebImage(temp[i].Package, temp[i].Icon));

      CPIAppData data = new CPIAppData();
      data.app_name = temp[i].AppName;
      data.icon_url = temp[i].Icon;
      // TOC entries are tagged Korean only, so GetActiveList shows them only for that language.
      data.locale.Add("Korean");
      data.package_id = temp[i].Package;
      data.reward = reward;

      toc_data_list.Add(data);
    }
  }

  IEnumerator IE_WebImage(string key, string url)
  {
    // Icons are cached per package id; a key already present skips the download, and a failed
    // download adds no entry, so that app stays hidden.
    if (icon_texture_dic.ContainsKey(key))
      yield break;

    WWW www = new WWW(url);
    yield return www;

    if (www.isDone && www.texture != null)
    {
      icon_texture_dic[key] = www.texture;
    }
  }

  void CheckTOC(string package_id)
  {
    if (toc_data_list == null)
      return;

    // Only packages present in the TOC list lead to a SetPoint report; CPI-only apps are ignored.
    CPIAppData cpi_data = toc_data_list.Find(delegate (CPIAppData CPIAppData)
    {
      return CPIAppData.package_id == package_id;
    });

    if (cpi_data == null)
      return;

    StartCoroutine(SetPointTOC(package_id));
  }

  IEnumerator SetPointTOC(string package_id)
  {
    string url = string.Format("{0}Type={1}&ID={2}&MyPackage={3}&User={4}&Package={5}", toc_url, "SetPoint", "YOUR_TOC_ID", Kiwi_Common.Instance.bundleIdentifier, PlayFabManager.Instance.PlayFabId, package_id);
    
    WWW www = new WWW(url);
    yield return www;

    if (www.isDone)
    {

    }
  }
}

public class CPIAppData
{
  public int reward;
  public bool isActive = true;
  public string app_name = string.Empty;
  public string icon_url = string.Empty;
  public string package_id = string.Empty;
  
  public List<string> locale = new List<string>();
}
