/*
 * Base for scene behaviours: each enable sends an analytics screen hit named after its game
 * object.
 */
using UnityEngine;

public abstract class SceneBase : MonoBehaviour
{
    public GameObject root;// ゲームに関わる全てのゲームオブジェクトを格納しておく変数

    public virtual void OnEnable()
    {
        GoogleAnalytics.Client.SendScreenHit(this.gameObject.name);
    }

    /// <summary>
    /// Does nothing here, so overrides need not call the base method.
    /// </summary>
    public virtual void OnDisable()
    {
    }
}
