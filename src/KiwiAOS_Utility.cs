/*
 * Bridges event-bus requests to the Android native utility: a CHECK_PACKAGE event starts an
 * installed-package check, and the native callback is rebroadcast as CHECK_PACKAGE_RESULT together
 * with the requested package id.
 */
using UnityEngine;

/// <summary>
/// Android Application Util
/// </summary>
public class KiwiAOS_Utility : MonoBehaviour 
{

  public enum EVENT
  {
    CHECK_PACKAGE,
    CHECK_PACKAGE_RESULT,
    START_APPLICATION,
  }

  string package_id = string.Empty;
  
	void Start () 
  {
    EventManager.AddListener<string>(EVENT.CHECK_PACKAGE, CheckIsPackageInstalled);
    EventManager.AddListener<string>(EVENT.START_APPLICATION, StartApplication);

    AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
  }
  
  void CheckIsPackageInstalled(string package_id)
  {
    // Stored so the result broadcast can name the package; when checks overlap, the most recently
    // requested id is the one reported.
    this.package_id = package_id;
    AndroidNativeUtility.Instance.CheckIsPackageInstalled(package_id);
  }

  void OnPackageCheckResult(AN_PackageCheckResult res)
  {
    // Send Event
    EventManager.Broadcast<string, bool>(EVENT.CHECK_PACKAGE_RESULT, package_id, res.IsSucceeded);
  }

  void StartApplication(string package)
  {
    AndroidNativeUtility.Instance.StartApplication(package);
  }

}
