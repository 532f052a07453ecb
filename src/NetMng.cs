/*
 * Sends HTTP GET and POST requests to the gateway in netGateUrl and returns each reply to a
 * callback as a dictionary. NetMng turns a route and a list of "key=value" strings into a query
 * string or a multipart form, then passes it to WebRequestWraper. WebRequestWraper is a
 * MonoBehaviour created on demand so that it can run each request as a coroutine. When a request
 * finishes, the callback gets true with the parsed JSON object, or false with a dictionary holding
 * the error text under "error". The callback runs in a later frame, after the calling method has
 * returned.
 */
using Pathfinding.Serialization.JsonFx;

using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.Networking;

public class NetMng
{
    /// <summary>
    /// Created by the instance getter on first read and reused after that.
    /// </summary>
    private static NetMng _instance = null;
    public static string netGateUrl = "http://203.0.113.10:3000";
    public static NetMng instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetMng();
            }
            return _instance;
        }
    }

    private NetMng()
    {
    }

    /// <summary>
    /// Puts a '?' after the route and joins the entries with '&amp;', so each entry must already be
    /// a "key=value" pair; values are not escaped here. Example: router "login" with {"a=1","b=2"}
    /// gives netGateUrl + "/login?a=1&amp;b=2", and an empty list leaves a bare trailing '?'.
    /// </summary>
    public void httpGetRequest(string router, string[] paramList, System.Action<bool, Dictionary<string, object> > cb)
    {
        string fullUrl = netGateUrl + "/" + router + "?";
        for(int i = 0;i < paramList.Length;i++)
        {
            if( 0 == i)
            {
                fullUrl += paramList[i];
            }
            else
            {
                fullUrl += "&" + paramList[i];
            }
        }
        fullUrl.Trim();

        WebRequestWraper.instance.get(fullUrl, cb);
    }

    /// <summary>
    /// Each entry is split at '=' into a form field name and value, and entries whose value part is
    /// empty are left out of the form. Example: {"loginType=1","uuid="} sends only the loginType
    /// field.
    /// </summary>
    public void httpPostRequest(string router, string[] paramList, System.Action<bool,  Dictionary<string, object> > cb)
    {
        string fullUrl = netGateUrl + "/" + router;

        List<IMultipartFormSection> listFormData = new List<IMultipartFormSection>();
        string[] formData = null;
        for (int i = 0; i < paramList.Length; i++)
        {
            formData = paramList[i].Split('=');
            if (null != formData[1] && "" != formData[1])
            {
                listFormData.Add(new MultipartFormDataSection(formData[0], formData[1]));
            }
        }


        fullUrl.Trim();
        WebRequestWraper.instance.post(fullUrl, listFormData, cb);
    }
}

public class WebRequestWraper : MonoBehaviour
{
    private static WebRequestWraper _instance = null;
    /// <summary>
    /// On first access, builds a GameObject named WebRequestWraper that carries this component,
    /// because StartCoroutine needs a live MonoBehaviour to drive the requests.
    /// </summary>
    public static WebRequestWraper instance
    {
        get {
            if (null == _instance)
            {
                GameObject gameObject = new GameObject();
                _instance = gameObject.AddComponent<WebRequestWraper>();
                gameObject.name = "WebRequestWraper";
            }
            return _instance;
        }
    }

    public void get(string url, Action<bool, Dictionary<string, object> > requestCallBack)
    {
        StartCoroutine(_get(url, requestCallBack));       
    }

    public void post(string url, List<IMultipartFormSection> listFormData, Action<bool, Dictionary<string, object>> requestCallBack)
    {
        StartCoroutine(_post(url, listFormData, requestCallBack));
    }

    /// <summary>
    /// Suspends until the request finishes, then calls requestCallBack once with the outcome; the
    /// using block disposes the request only after the callback has returned.
    /// </summary>
    private IEnumerator _get(string url, Action<bool, Dictionary<string, object> > requestCallBack)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.Send();
            bool res = false;
            string msg = null;

            // A network failure or an HTTP error status counts as failure, with the error text.
            if (!www.isNetworkError && !www.isHttpError)
            {
                res = true;
                msg = www.downloadHandler.text;
            }
            else
            {
                res = false;
                msg = www.error;
            }

            if (null != requestCallBack)
            {
                requestCallBack(res, _decodeJsonMsg(res, msg));
            }
        }
    }

    /// <summary>
    /// Follows the same flow as _get, but sends listFormData as a multipart form body.
    /// </summary>
    private IEnumerator _post(string url, List<IMultipartFormSection> listFormData, Action<bool, Dictionary<string, object>> requestCallBack)
    {
        using (UnityWebRequest www = UnityWebRequest.Post(url, listFormData))
        {
            yield return www.Send();
            bool res = false;
            string msg = null;

            if (!www.isNetworkError && !www.isHttpError)
            {
                res = true;
                msg = www.downloadHandler.text;
            }
            else
            {
                msg = www.error;
            }

            if (null != requestCallBack)
            {
                requestCallBack(res, _decodeJsonMsg(res, msg));
            }
        }
    }

    /// <summary>
    /// On success the whole body is deserialized as a JSON object into the dictionary. On failure,
    /// a one-entry dictionary is built with the error text under "error", so failed requests and
    /// server replies arrive in the same shape.
    /// </summary>
    private Dictionary<string, object> _decodeJsonMsg(bool res, string msg)
    {
        if (res)
        {
            return JsonReader.Deserialize<Dictionary<string, object>>(msg);            
        }

        Dictionary<string, object> JsonRes = new Dictionary<string, object>();
        JsonRes.Add("error", msg);
        return JsonRes;
    }
}
