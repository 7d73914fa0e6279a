using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using mastermind.gamedata.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.core.util;
using Newtonsoft.Json.Serialization;
using mastermind.hol.gamedata.models.common;
using mastermind.core.net;
using mastermind.core;

#if NETFX_CORE
using System.Net.Sockets;
#elif UNITY_WP8
using System.Net.Sockets;
#else
using System.Net.Sockets;
#endif

namespace socketservertest
{
	public class SocketMessage
	{
		public SocketMessage()
		{
		}
		
		public string Channel { get; set; }
		
		public string Payload { get; set; }
	}

	public class SocketPubSubClient : IPubSubClient
	{
		public event MessageReceivedHandler<IPubSubMessage> MessageReceived ;

		private List<SocketMessage> _allMessages;
		private SocketServer _socketServer;
		private HashSet<string> _subscribedChannels;
		private IPubsubMessageMapping _classMap;
		private bool _initialized;

		public void Initialize(string pubKey, string subKey, string secretKey, IPubsubMessageMapping classMap)
		{
			if (_initialized != true)
			{
				_allMessages = new List<SocketMessage>();
				_subscribedChannels = new HashSet<string>();
				
				// grab the host of the first server url
				Uri uri = new Uri(AppSettings.Instance.Settings.ServerUrl[0].Url);
				_socketServer = new SocketServer(false, 
				                                 uri.Host, 
				                                 13000, 
				                                 int.MaxValue);
				
				_socketServer.MessageReceived += OnMessageReceived;
				_socketServer.Start();
				
				_classMap = classMap;
				
				_initialized = true;
			}
		}

		private void OnMessageReceived(string message)
		{
			ThreadHelper.DispatchOnMainThread( () =>
			{		
				try
				{
					SocketMessage messageObj = JsonConvert.DeserializeObject<SocketMessage>(message);
				
					IPubSubMessage pubSubMessage = PubSubMessageFromSocketMessage(messageObj);
					_allMessages.Add(messageObj);
					
					if (_subscribedChannels.Contains(messageObj.Channel))
					{
						if (MessageReceived != null && pubSubMessage != null)
						{
							MessageReceived(messageObj.Channel, new List<IPubSubMessage>(){pubSubMessage});
						}
					}
				}
				catch (Exception e)
				{
					Logger.Error("exception on message received: " + e);
				}
			});
		}
		
		private IPubSubMessage PubSubMessageFromSocketMessage(SocketMessage message)
		{
			JObject jObject = JObject.Parse(message.Payload);
			return ParseJObject(_classMap, jObject);
		}

		public void MessagesForChannel<T> (string channelName, int count, Action<bool, List<T>> callback) where T : IPubSubMessage
		{
			if (callback != null)
			{
				List<T> results = new List<T>();
				foreach (SocketMessage message in _allMessages)
				{
					if (message.Channel == channelName && PubSubMessageFromSocketMessage(message) is T pubSubMessage)
					{
						results.Add(pubSubMessage);
					}
				}
				callback(true, 
				         results
						.OrderByDescending(x => x.TimeCreatedLocal)
						.Take(count)
						.ToList());
			}
		}

		public void MessagesForChannels<T>(List<string> channelNames, int countPerChannel, Action<List<T>> callback) where T : IPubSubMessage
		{
			if (callback != null)
			{
				List<T> results = new List<T>();
				List<string> resultChannels = new List<string>();
				foreach (SocketMessage message in _allMessages)
				{
					if (channelNames.Contains(message.Channel) && PubSubMessageFromSocketMessage(message) is T pubSubMessage)
					{
						results.Add(pubSubMessage);
						resultChannels.Add(message.Channel);
					}
				}
				callback(results.Zip(resultChannels, (result, channel) => new { result, channel })
						.GroupBy(x => x.channel)
						.SelectMany(channel => channel.Select(x => x.result).OrderByDescending(x => x.TimeCreatedLocal).Take(countPerChannel))
						.OrderByDescending(x => x.TimeCreatedLocal)
						.ToList());
			}
		}

		public void Publish<T>(string channelName, T message, Action<bool> callback) where T : IPubSubMessage
		{
			string messageJson = JsonConvert.SerializeObject(message, 
											                 Formatting.None,
											                 new JsonSerializerSettings
											                         {
																	 	NullValueHandling = NullValueHandling.Ignore
											                         });
			
			
			bool sent = true;
			try
			{
				_socketServer.PublishMessage(JsonConvert.SerializeObject(new SocketMessage() { Channel = channelName, Payload = messageJson }, 
											                 Formatting.None,
											                 new JsonSerializerSettings
											                         {
																	 	NullValueHandling = NullValueHandling.Ignore
											                         }));
			}
			catch (Exception)
			{
				// The relay has ended the connection: the message is not sent.
				sent = false;
			}
			
			if (callback != null)
			{
				callback(sent);
			}
		}

		public void Subscribe<T>(List<string> channelNames, Action<bool> callback) where T : IPubSubMessage
		{
			_subscribedChannels.UnionWith(channelNames);
			if (callback != null)
			{
				callback(true);
			}
		}

		public void Subscribe<T>(string channelName, Action<bool> callback) where T : IPubSubMessage
		{
			_subscribedChannels.Add(channelName);
			if (callback != null)
			{
				callback(true);
			}
		}

		public void Unsubscribe(string channelName, Action<bool> callback)
		{
			_subscribedChannels.Remove(channelName);
			if (callback != null)
			{
				callback(true);
			}
		}

		public void UnsubscribeAll()
		{
			_subscribedChannels.Clear();
		}
		
		public void Close()
		{
			_socketServer.Close();
		}

		private IPubSubMessage ParseJObject(IPubsubMessageMapping classMap, JObject jObject)
		{
			string clientType = jObject.Value<string>("client_type");
			
			if (clientType == null)
			{
				clientType = jObject.Value<string>("ClientType");
			}
			
			IPubSubMessage message = null; 
			if (clientType != null)
			{
				IPubsubMessageMap map = classMap.GetMapping(clientType);
				
				if (map != null)
				{
					message = DeserializeJObject(jObject, map);
				}
			}
			return message;
		}
		
		private IPubSubMessage DeserializeJObject(JObject jObject, IPubsubMessageMap mapping)
		{
		    IPubSubMessage message = null;
			if (mapping.UseContractResolver)
			{
		    	message = JsonConvert.DeserializeObject(jObject.ToString(), mapping.Type, new JsonSerializerSettings
		    																					{
		    																						NullValueHandling = NullValueHandling.Ignore,
		    																						ContractResolver = new HolContractResolver()
		    																					}) as IPubSubMessage;
			}    	
			else
			{
				message = JsonConvert.DeserializeObject(jObject.ToString(), mapping.Type) as IPubSubMessage;
			}
			return message;
		}
	}
}
