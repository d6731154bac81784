// Stand-in for the io.socket jar's io.socket.SocketIO and its generated binding class; hands on to the NuGet package SocketIOClient 4.0.5.
extern alias SocketIOClientLib;

using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Lib = SocketIOClientLib::SocketIOClient;

namespace SocketIOClient
{
	[Android.Runtime.Register("io/socket/SocketIO", DoNotGenerateAcw = true)]
	public class SocketIO : Java.Lang.Object
	{
		readonly Lib.SocketIO _Client;
		IIOCallback _Callback;

		public SocketIO(string url)
		{
			// No reconnection and a short timeout: a server that is not there ends in OnError within seconds.
			_Client = new Lib.SocketIO(new Uri(url), new Lib.SocketIOOptions { Reconnection = false, ConnectionTimeout = TimeSpan.FromSeconds(5) });
			_Client.OnDisconnected += (sender, reason) => _Callback?.OnDisconnect();
			_Client.OnError += (sender, message) => _Callback?.OnError(new SocketIOException(message));
			_Client.OnAny((name, context) =>
			{
				_Callback?.On(name, null, ReadArgs(context.RawText));
				return Task.CompletedTask;
			});
		}

		public bool IsConnected => _Client.Connected;

		/// <summary>Returns at once, like the jar's connect; OnConnect or OnError follows on another thread.</summary>
		public void Connect(IIOCallback callback)
		{
			_Callback = callback;
			Task.Run(async () =>
			{
				try
				{
					await _Client.ConnectAsync();
				}
				catch (Exception e)
				{
					callback.OnError(new SocketIOException("Cannot connect to the socket.io server: " + e.Message));
					return;
				}
				callback.OnConnect();
			});
		}

		public void Emit(string name, params Java.Lang.Object[] args)
		{
			var data = (args ?? new Java.Lang.Object[0]).Select(ToJson).ToList();
			Task sending;
			try
			{
				sending = _Client.EmitAsync(name, data);
			}
			catch (Exception e)
			{
				sending = Task.FromException(e);
			}
			sending.ContinueWith(t => _Callback?.OnError(new SocketIOException("Cannot emit " + name + ": " + t.Exception.GetBaseException().Message)), TaskContinuationOptions.OnlyOnFaulted);
		}

		public void Disconnect()
		{
			try
			{
				Task.Run(() => _Client.DisconnectAsync()).Wait(TimeSpan.FromSeconds(2));
			}
			catch (AggregateException e)
			{
				_Callback?.OnError(new SocketIOException("Cannot disconnect: " + e.GetBaseException().Message));
			}
		}

		/// <summary>An argument's ToString is its JSON (a JSONObject's is); any other text is sent as a string.</summary>
		static object ToJson(Java.Lang.Object arg)
		{
			if (arg == null)
				return null;
			var text = arg.ToString();
			try
			{
				return JsonSerializer.Deserialize<JsonElement>(text);
			}
			catch (JsonException)
			{
				return text;
			}
		}

		/// <summary>RawText is the packet's JSON array: the event name, then its arguments. A JSON object becomes a JSONObject.</summary>
		static Java.Lang.Object[] ReadArgs(string rawText)
		{
			using (var document = JsonDocument.Parse(rawText))
				return document.RootElement.EnumerateArray().Skip(1)
					.Select(item => item.ValueKind == JsonValueKind.Object ? (Java.Lang.Object)new Org.Json.JSONObject(item.GetRawText()) : new JsonValue(item.GetRawText()))
					.ToArray();
		}

		/// <summary>An argument that is not a JSON object (text, number, array, true/false, null); ToString is its JSON.</summary>
		sealed class JsonValue : Java.Lang.Object
		{
			readonly string _Json;

			public JsonValue(string json)
			{
				_Json = json;
			}

			public override string ToString() => _Json;
		}
	}
}
