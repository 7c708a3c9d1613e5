using UnityEngine;
using System.Net.Http;

/// <summary>
/// Blocking HTTP requests for the start-up scripts.
/// </summary>
public class HttpScript : MonoBehaviour {

	public static HttpScript Instance;

	static HttpClient client = new HttpClient ();

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Returns the body of a GET; a failed request or an error status throws.
	/// </summary>
	public string Get(string url)
	{
		return client.GetStringAsync (url).Result;
	}
}
