/*
 * Contract for retrying a web request from a URI, form data and a flag.
 */
using UnityEngine;

public interface IWebRequestRetryHandler
{
	void Retry(string p_uri, WWWForm p_data, bool p_isUseLatest);
}
