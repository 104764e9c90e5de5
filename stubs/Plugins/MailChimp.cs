// Stand-in for the MailChimp newsletter plugin: keeps subscribed addresses in a file under the persistent data path.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace MailChimp
{
	public class MailchimpPlugin : MonoBehaviour
	{
		static readonly Regex s_Email = new Regex(@"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.[A-Za-z]{2,}$");

		public bool IsEmail(string email)
		{
			return email != null && s_Email.IsMatch(email.Trim());
		}

		// The callback gets the error flag (true: the address is already on the list) on the next frame, as after a request.
		public void SubscribeEmail(string email, Action<bool> callback)
		{
			string path = Path.Combine(Application.persistentDataPath, "mailchimp-subscribers.txt");
			email = email.Trim();
			bool error = File.Exists(path) && File.ReadAllLines(path).Any(l => string.Equals(l, email, StringComparison.OrdinalIgnoreCase));
			if (!error)
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.AppendAllText(path, email + "\n");
			}
			StartCoroutine(Reply(callback, error));
		}

		IEnumerator Reply(Action<bool> callback, bool error)
		{
			yield return null;
			callback(error);
		}
	}
}
