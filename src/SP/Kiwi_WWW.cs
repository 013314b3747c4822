/*
 * Sends queued JSON requests to a game server one at a time and passes each outcome to the
 * Response callback. Callers fill sendData, usually through the SP.REQUEST helpers, and then call
 * RequestData. RequestData turns sendData into one queued batch and sends the oldest batch by a
 * WWW POST that also carries userId, osType and clientVersion. A coroutine polls until the reply
 * arrives, an error occurs or Update flags a timeout. On success the batch is dropped and the next
 * one is sent. On failure the batch stays at the head of the queue and Response gets an R0010
 * result.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using JsonFx.Json;
using CodeStage.AntiCheat.ObscuredTypes;

public class Kiwi_WWW : MonoBehaviour
{
    public enum OSType
    {
        PC,
        Android,
        IOS,
    }

    public enum SERVER
    {
        ALPHA,
        REAL,
    }

    public enum SERVICE_LEVEL
    {
        TEST,           //테스트용 로그
        SERVICE,        //일반 서비스
    }

    /// <summary>
    /// Called for every outcome: the parsed reply, or a response whose RESPONSE_COMMON.result is
    /// R0010 on timeout, network error or an unparsable reply.
    /// </summary>
    public Action<SP.RESPONSE> Response;
    public Action Request;

    private WWW www;

    private float timeOutTimer;
    private bool isTimeOut;

    public SERVER server = SERVER.ALPHA;
    public Dictionary<string, object> sendData = new Dictionary<string, object>();
    public List<Dictionary<string, object>> sendDataList = new List<Dictionary<string, object>>();

    public bool isSendData { get; set; }
    public float serverVersion { get; set; }

    public ObscuredFloat clientVersion { get; set; }

    public ObscuredFloat timeOut = 5f;

    public ObscuredString serverUrl { get; set; }
    public ObscuredString userId { get; set; }
    public ObscuredString testID = "test";
    public OSType osType = OSType.Android;

    public SERVICE_LEVEL serviceLevel = SERVICE_LEVEL.SERVICE;

    public int server_time { get; set; }
    public List<ServerInfo> serverList = new List<ServerInfo>();

    /// <summary>
    /// The first instance to wake becomes Instance. Later instances do not replace it but still
    /// load their own server settings.
    /// </summary>
    static Kiwi_WWW instance = null;

    public static Kiwi_WWW Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }


        // Picks the entry for the configured server and osType. With no match, clientVersion and
        // serverUrl stay unset and the send buffers are not cleared.
        ServerInfo serverInfo = serverList.Find(ServerInfo => ServerInfo.server == server && ServerInfo.osType == osType);
        if (serverInfo == null)
            return;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // On a device, the matched entry's osType is overwritten with the running platform, so
            // requests report the real OS. The editor keeps the configured value.
            serverInfo.osType = OSType.Android;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            serverInfo.osType = OSType.IOS;
        }

        clientVersion = serverInfo.version;
        serverUrl = serverInfo.serverURL;
        osType = serverInfo.osType;

        sendData.Clear();
        sendDataList.Clear();
    }

    public void ClearData(bool isAll = false)
    {
        sendData.Clear();

        if (isAll == true)
            sendDataList.Clear();
    }

    /// <summary>
    /// Moves the current sendData into the queue as one batch, then sends the oldest batch if
    /// nothing is in flight. For example, after RequestTime and RequestVersion, one queued
    /// dictionary holds both keys and goes out as a single request.
    /// </summary>
    public void RequestData(bool isRetry = false)
    {
        if (sendData.Count > 0)
        {
            // A copy is queued because sendData is cleared right after and is reused by the
            // REQUEST helpers.
            Dictionary<string, object> data = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in sendData)
            {
                data[pair.Key] = pair.Value;
            }
            sendDataList.Add(data);
            sendData.Clear();
        }

        // A batch added while another is in flight just waits. The chained call after the current
        // batch succeeds sends it.
        if (sendDataList.Count == 0 || isSendData == true)
            return;
        isSendData = true;

        if (Request != null)
        {
            Request();
        }

        // Only the head batch is sent, and it is removed only after a successful reply.
        Dictionary<string, object> send_Data = sendDataList[0];
        string jstr = JsonWriter.Serialize(send_Data);

        StartCoroutine(IE_RequestData(jstr));
    }

    IEnumerator IE_RequestData(string jstr)
    {
        string receiveData = string.Empty;

        timeOutTimer = 0f;
        isTimeOut = false;

        // In the editor, an empty userId is replaced by testID, and the replacement stays for
        // later requests.
        if (string.IsNullOrEmpty(userId) == true && Application.isEditor)
        {
            userId = testID;
        }

        // The batch is JSON text stored as a string inside a second JSON object, so the body is
        // encoded twice.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["userId"] = userId;
        dic["osType"] = osType.ToString();
        dic["clientVersion"] = clientVersion.ToString();
        dic["sendData"] = jstr;

        string data = JsonWriter.Serialize(dic);

        Dictionary<string, string> header = new Dictionary<string, string>();
        header["Content-Type"] = "text/json";
        header["Content-Length"] = data.Length.ToString();

        www = new WWW(serverUrl, Encoding.UTF8.GetBytes(data), header);

        // Polls every 0.1 s. The loop ends on completion, on a network error, or when Update sets
        // the timeout flag.
        while (www.isDone == false && www.error == null && isTimeOut == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Cleared before any callback so a Response handler can start the next request itself.
        isSendData = false;
        SP.RESPONSE response = new SP.RESPONSE();
        response.RESPONSE_COMMON = new SP.RESPONSE_COMMON();

        // Time Out
        if (isTimeOut == true)
        {
            www.Dispose();
            // Timeout and network error give the same R0010 result and keep the batch queued.
            // Nothing is resent here, so the batch goes out again only on the next RequestData.
            response.RESPONSE_COMMON.result = SP.RESPONSE.RESULT.R0010;

            if (Response != null)
            {
                Response(response);
            }
        }
        else if (www.error != null)
        {
            www.Dispose();
            response.RESPONSE_COMMON.result = SP.RESPONSE.RESULT.R0010;

            if (Response != null)
            {
                Response(response);
            }
        }
        else if (www.isDone == true)
        {
            receiveData = www.text;
            www.Dispose();

            if (sendDataList.Count > 0)
            {
                // The head is removed before ReceiveData. A Response handler that calls
                // RequestData therefore sends the next batch, and the chained call below then
                // returns early because isSendData is already set.
                sendDataList.RemoveAt(0);
            }

            ReceiveData(receiveData);

            if (sendDataList.Count > 0)
            {
                RequestData();
            }
        }
    }

    /// <summary>
    /// Adds frame time only while a request is in flight. With timeOut at 5, the flag is set on the
    /// first frame after about 5 seconds have built up. IE_RequestData resets the timer and the
    /// flag at the start of each send.
    /// </summary>
    void UpdateCheckTimeOut()
    {
        if (isTimeOut == true)
            return;
        if (isSendData == false)
            return;

        if (timeOutTimer >= timeOut)
        {
            isTimeOut = true;
        }
        else
        {
            timeOutTimer += Time.deltaTime;
        }
    }

    void Update()
    {
        UpdateCheckTimeOut();
    }

    private void ReceiveData(string jstr)
    {
        SP.RESPONSE response = null;

        try
        {
            response = JsonReader.Deserialize<SP.RESPONSE>(jstr);

        }
        catch (Exception)
        {
            // A reply that fails to parse is reported as R0010, the same result as a network
            // failure.
            response = new SP.RESPONSE();
            response.RESPONSE_COMMON = new SP.RESPONSE_COMMON();
            response.RESPONSE_COMMON.result = SP.RESPONSE.RESULT.R0010;
        }

        if (Response != null)
        {
            Response(response);
        }
    }
}

[Serializable]
public class ServerInfo
{
    public Kiwi_WWW.SERVER server;
    public Kiwi_WWW.OSType osType;
    public float version;
    public string serverURL;
    public string webURL;
}

namespace SP
{
    public class RESPONSE
    {
        public enum RESULT
        {
            R0000,
            R0010,
            R0100,
            R0110,
        }

        public RESPONSE_COMMON RESPONSE_COMMON { get; set; }
        public RESPONSE_PURCHASE RESPONSE_PURCHASE { get; set; }
        public RESPONSE_TIME RESPONSE_TIME { get; set; }
        public RESPONSE_VERSION RESPONSE_VERSION { get; set; }
    }

    public class RESPONSE_PURCHASE
    {
        public RESPONSE.RESULT result;
    }

    public class RESPONSE_COMMON
    {
        public RESPONSE.RESULT result;
        public string serverVersion;
    }

    public class RESPONSE_TIME
    {
        public int time;
    }

    public class RESPONSE_VERSION
    {
        public string serverVersion;
    }

    public class REQUEST
    {
        /// <summary>
        /// Each helper stores its payload in Instance.sendData under a fixed key, so calling one
        /// twice before RequestData keeps only the last payload. Instance must already exist.
        /// </summary>
        public static void RequestPurchaseAndroid(string originalJson, string signature)
        {
            REQUEST_PURCHASE_ANDROID data = new REQUEST_PURCHASE_ANDROID();
            data.signature = signature;
            data.originalJson = originalJson;

            Kiwi_WWW.Instance.sendData["REQUEST_PURCHASE_ANDROID"] = data;
        }

        public static void RequestPurchaseiOS(string receipt)
        {
            REQUEST_PURCHASE_IOS data = new REQUEST_PURCHASE_IOS();
            data.receipt = receipt;

            Kiwi_WWW.Instance.sendData["REQUEST_PURCHASE_IOS"] = data;
        }

        /// <summary>
        /// 서버 시간 가져오기
        /// </summary>
        public static void RequestTime()
        {
            // The key alone marks the request. The value is an object with no fields.
            Kiwi_WWW.Instance.sendData["REQUEST_TIME"] = new object();
        }

        /// <summary>
        /// 서버 버젼
        /// </summary>
        public static void RequestVersion()
        {
            Kiwi_WWW.Instance.sendData["REQUEST_VERSION"] = new object();
        }
    }

    public class REQUEST_PURCHASE_ANDROID
    {
        public string signature;
        public string originalJson;
    }

    public class REQUEST_PURCHASE_IOS
    {
        public string receipt;
    }

}
