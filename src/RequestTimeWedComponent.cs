/*
 * Fetches a number from a fixed web address in a coroutine and passes it to a callback as a long.
 * It passes -1 when the request fails or the reply has no '='.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 请求服务器时间的组件.
/// </summary>
public class RequestTimeWedComponent
    : MonoBehaviour
{
    private string reqWedUrl = @"http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=";
    private Action<long> reqComplete = null;
    private string[] reqStrs;
    private Task<long> task;
    public void Req_CurrentTimerStamp(Action<long> complete)
    {
        // Only one callback is stored. A second call before the first finishes replaces it, and
        // both requests then report to the newer callback.
        reqComplete = complete;
        StartCoroutine(HttpRequest());
    }

    IEnumerator HttpRequest()
    {
        WWW www = new WWW(reqWedUrl);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                if (www.text.Contains("="))
                {
                    // The value is the text between the first and second '='; for a reply like
                    // key=123 the callback gets 123. If that text is not a number, Convert.ToInt64
                    // throws before the callback runs.
                    reqStrs = www.text.Split('=');
                    reqComplete?.Invoke(Convert.ToInt64(reqStrs[1]));
                }
                else
                {
                    reqComplete?.Invoke(-1);
                }
            }
            else
            {
                reqComplete?.Invoke(-1);
            }
        }
        www.Dispose();
    }
}
