using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// A web request run on a background thread. Poll Update() until it is true, then read
/// responsefromserver. Abort() drops a result still to come, so Update() never reports it.
/// </summary>
public class ThreadedJob
{
	public string responsefromserver;
	protected string[] data;
	private bool done;
	private bool aborted;

	public void SetData(string[] d)
	{
		data = d;
	}

	public void Start()
	{
		Thread t = new Thread(() => {
			string reply = Work();
			lock (this)
			{
				if (!aborted) responsefromserver = reply;
				done = true;
			}
		});
		t.IsBackground = true;
		t.Start();
	}

	public bool Update()
	{
		lock (this) return done && !aborted;
	}

	public void Abort()
	{
		lock (this) aborted = true;
	}

	protected virtual string Work()
	{
		return null;
	}

	/// <summary>
	/// Posts name, value pairs as a form to data[0] and gives the server's reply text, or the
	/// error's message when there is none. The client goes through WebRequest.DefaultWebProxy.
	/// </summary>
	protected string Post(params string[] fields)
	{
		NameValueCollection form = new NameValueCollection();
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		try
		{
			using (WebClient client = new WebClient())
				return Encoding.UTF8.GetString(client.UploadValues(data[0], form));
		}
		catch (Exception e)
		{
			return e.Message;
		}
	}
}

/// <summary>
/// Asks data[0]: "active" when any reply comes back, "inactive" when none does.
/// </summary>
public class AsyncConnection : ThreadedJob
{
	protected override string Work()
	{
		try
		{
			using (WebClient client = new WebClient())
				client.OpenRead(data[0]).Dispose();
			return "active";
		}
		catch (WebException e)
		{
			return e.Response != null ? "active" : "inactive";
		}
		catch (Exception)
		{
			return "inactive";
		}
	}
}

/// <summary>
/// Posts username data[1] and nickname data[2] to data[0].
/// </summary>
public class AsyncNickname : ThreadedJob
{
	protected override string Work()
	{
		return Post("username", data[1], "nickname", data[2]);
	}
}

/// <summary>
/// Posts username data[1], level name data[2], description data[3] and level string data[4] to
/// data[0].
/// </summary>
public class AsyncUpload : ThreadedJob
{
	protected override string Work()
	{
		return Post("username", data[1], "levelname", data[2], "leveldesc", data[3], "levelstring", data[4]);
	}
}
