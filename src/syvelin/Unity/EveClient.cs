/*
 * Unity component that passes lifecycle events on to an EveClientController. Awake sets the
 * settings path, creates the settings, then initializes the controller with this component. Update
 * drives the controller every frame. Pause, disable and enable map to Pause, and quit calls Term.
 * co_server_data is a coroutine that posts a serial to a URL, reads license and IP fields from the
 * JSON reply and, after a two-second wait, hands them to a callback.
 */
using static syvelin.Storage.Data;
using UnityEngine;

using System;

namespace syvelin.Unity
{
	public class EveClient : MonoBehaviour
	{
		EveClientController _controller = new EveClientController();

		public IEveClientController syvelinController
		{
			get { return _controller; }
		}

		void Awake()
		{
			try
			{
				// With separator '/', this gives "<user data dir>/setting.eden"; it is assigned
				// before Setting.Create runs.
				Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";

				Setting.Create();
				
				// Turns off Unity's GUILayout pass for this component's OnGUI.
				useGUILayout = false;
				_controller.Init(this);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		void Start()
		{
		}

		void OnDestory()
		{
			try
			{
				_controller.Term();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		void Update()
		{
			_controller.Update();
		}
		
		void OnApplicationFocus(bool focus)
		{
		}
		
		void OnApplicationPause(bool pause)
		{
			try
			{
				_controller.Pause(pause);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		void OnApplicationQuit()
		{
			try
			{
				_controller.Term();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}
		
		void OnDisable()
		{
			try
			{
				// Disabling pauses and enabling resumes, the same as
				// OnApplicationPause(true/false).
				_controller.Pause(true);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		void OnEnable()
		{
			try
			{
				_controller.Pause(false);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		System.Collections.IEnumerator co_server_data(object data)
		{
			// Any argument that is not JalrovexServerData leaves _data null.
			var _data = data as EveClientController.JalrovexServerData;

			WWWForm form = new WWWForm();
			// Sends the JSON {"serial":"<serverSerial>"} in the form field "data", with the serial
			// inserted as it is.
			form.AddField("data", "{\"serial\":\"" + _data.serverSerial + "\"}");
			WWW www = new WWW(_data.url, form);

			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				System.Collections.Generic.Dictionary<string, object> jsonData = null;
				try
				{
					// Single quotes become double quotes so a single-quoted reply can parse; a
					// parse failure leaves jsonData null, and the callback is skipped.
					jsonData = fastJSON.JSON.Parse(www.text.Replace("'", "\"")) as System.Collections.Generic.Dictionary<string, object>;
				}
				catch { }

				string strLocalIp = string.Empty;
				string strRemoteIp = string.Empty;
				string strLicenseID = string.Empty;

				// Missing keys stay as empty strings in the callback.
				if (jsonData != null)
				{
					if (jsonData.ContainsKey("localip"))
					{
						strLocalIp = jsonData["localip"].ToString();
					}

					if (jsonData.ContainsKey("remoteip"))
					{
						strRemoteIp = jsonData["remoteip"].ToString();
					}

					if (jsonData.ContainsKey("license"))
					{
						strLicenseID = jsonData["license"].ToString();
					}

					yield return new WaitForSeconds(2.0f);
					// Arguments go in the order license, local IP, remote IP.
					_data.onJalrovexServerDataCallback.Invoke(strLicenseID, strLocalIp, strRemoteIp);
				}
			}

			// Runs after both success and failure, so the request is always disposed.
			www.Dispose();
			www = null;

			_data = null;
			yield return null;
		}
	}
}
