/*
 * Replacement of the Take5 client library: one TCP connection to the tournament server, one line
 * a message, fields split by '|'. Each method sends one line; each line from the server is raised
 * as a Notification through the SynchronizationContext the client was created on. A failed or
 * dropped connection puts the error in Log and raises 17.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Comm
{
	public class NotificationEventArgs : EventArgs
	{
		public int type;
		public string data;
	}

	public class Take5
	{
		public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);
		public event NotificationEventHandler Notification;
		public string opponentscore = "0", seedstring = string.Empty, Log = string.Empty;
		readonly SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
		readonly TcpClient client = new();
		StreamWriter writer;
		bool closed;

		// Connects in the background and logs in once connected; timeout is in ms.
		public Take5(string host, int port, string user, string preReg, string engine, string engineName, string process, string affiliate, string session, string tournament, int timeout)
		{
			string login = string.Join("|", "LOGIN", session, process, user, preReg, engine, engineName, affiliate, tournament);
			Task.Run(() => Listen(host, port, timeout, login));
		}

		void Listen(string host, int port, int timeout, string login)
		{
			try
			{
				if (!client.ConnectAsync(host, port).Wait(timeout)) throw new TimeoutException("no connection to " + host + ":" + port + " within " + timeout + " ms");
				var reader = new StreamReader(client.GetStream());
				var w = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
				w.WriteLine(login);
				writer = w;
				for (string line; (line = reader.ReadLine()) != null;)
				{
					string[] parts = line.Split('|', 2);
					Raise(int.Parse(parts[0]), parts.Length > 1 ? parts[1] : "");
				}
				throw new IOException("the server closed the connection");
			}
			catch (Exception e)
			{
				if (!closed) Raise(17, e.GetBaseException().Message);
			}
		}

		void Raise(int type, string data)
		{
			context.Post(_ =>
			{
				if (type == 15) opponentscore = data;
				if (type == 8) seedstring = data;
				if (type == 17) Log = data;
				Notification?.Invoke(this, new NotificationEventArgs { type = type, data = data });
			}, null);
		}

		void Send(params object[] fields)
		{
			Log = string.Join("|", fields);
			writer?.WriteLine(Log);
		}

		public void readyOk() => Send("READY");
		public void GetRandomSeed(int n) => Send("SEED", n);
		public void sendReport(int score, int time) => Send("REPORT", score, time);
		public void GameOver(int score, int time) => Send("GAMEOVER", score, time);

		public void closeSocket()
		{
			closed = true;
			client.Close();
		}
	}
}
