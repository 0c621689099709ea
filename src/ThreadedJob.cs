using System;
using System.Collections.Generic;
using System.Net.Http;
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

	// A new client per job picks up HttpClient.DefaultProxy as the host set it.
	protected static HttpClient Client()
	{
		return new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
	}

	/// <summary>
	/// Posts name, value pairs as a form to data[0] and gives the server's reply text, or the
	/// error's message when there is none.
	/// </summary>
	protected string Post(params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		try
		{
			using (HttpClient client = Client())
				return client.PostAsync(data[0], new FormUrlEncodedContent(form)).GetAwaiter().GetResult()
					.Content.ReadAsStringAsync().GetAwaiter().GetResult();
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
			using (HttpClient client = Client())
				client.GetAsync(data[0]).GetAwaiter().GetResult().Dispose();
			return "active";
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
