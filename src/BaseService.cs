using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// A request to the game server: the fields are POSTed to gateway + end point, and the answer ends
/// in Complete (its text, or with useParser its JSON as ArrayList/Hashtable, in result) or in
/// Error (errorMessage).
/// </summary>
public abstract class BaseService
{
	private string gateway = string.Empty;
	private string endPoint = string.Empty;
	private WWWForm form = new WWWForm();
	
	protected bool useParser = true;
	protected object result;
	protected string errorMessage;
	
	protected void setGateway(string url)
	{
		gateway = url;
	}
	
	protected void setEndPoint(string path)
	{
		endPoint = path;
	}
	
	protected void addField(string fieldName, string value)
	{
		form.AddField(fieldName, value);
	}
	
	protected void send()
	{
		ServiceRunner.getInstance().StartCoroutine(request());
	}
	
	private IEnumerator request()
	{
		WWW www = new WWW(gateway + endPoint, form);
		yield return www;
		
		if ( ! string.IsNullOrEmpty(www.error))
		{
			errorMessage = www.error;
			Error();
			yield break;
		}
		if (useParser)
		{
			try
			{
				result = parseJson(www.text);
			}
			catch (JsonException e)
			{
				errorMessage = e.Message;
				Error();
				yield break;
			}
		}
		else
		{
			result = www.text;
		}
		Complete();
	}
	
	internal abstract void Complete();
	internal abstract void Error();
	
	/// <summary>
	/// JSON text as ArrayList (arrays), Hashtable (objects) and plain values.
	/// </summary>
	public static object parseJson(string text)
	{
		return toPlain(JToken.Parse(text));
	}
	
	private static object toPlain(JToken token)
	{
		if (token is JArray)
		{
			ArrayList list = new ArrayList();
			foreach (JToken item in token)
			{
				list.Add(toPlain(item));
			}
			return list;
		}
		if (token is JObject)
		{
			Hashtable table = new Hashtable();
			foreach (JProperty property in ((JObject) token).Properties())
			{
				table[property.Name] = toPlain(property.Value);
			}
			return table;
		}
		return ((JValue) token).Value;
	}
}
