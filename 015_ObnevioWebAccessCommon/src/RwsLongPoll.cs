/*
 * Sends and receives cross-server notifications over one Redis pub/sub channel, serialized as JSON
 * with JavaScriptSerializer. InitializeRedisChannel connects and subscribes lazily, and only in
 * on-premise mode; each send method calls it first and returns silently when no subscriber exists.
 * Received messages are first read as BaseLFMessage to get their Title, then deserialized again
 * into the concrete type. Account changes clear a Docusign proxy cache, and folder-change
 * subscriptions are applied only on the host that DistributedClient matches to the session. Other
 * titles arriving on the channel are ignored here.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web.Script.Serialization;
using System.Threading;
using Obnevio.RepositoryAccess;
using StackExchange.Redis;
using Obnevio.WebAccess.WebStorage;
using DocusignIntegration;
using Obnevio.WebAccess.Common.Cloud;

namespace Obnevio.WebAccess.Common
{
  public class RwsLongPoll
  {
    #region Enums
    /// <summary>
    /// The numeric values travel on the wire as the Title field and the receiver switches on them,
    /// so existing values must not be renumbered.
    /// </summary>
    public enum MessageTitle
    {
      Test = -1,
      Empty = 0,
      Logout = 1,
      AsyncOperation = 2,
      DisableMethod = 3,
      LongPollNotification = 4,
      ThirdPartyAccountInfoChange = 5,
      ScalingTest = 6,
      SessionActivityNotification = 7,
      FolderChangeSubscription = 8
    }

    /// <summary>
    /// Serialized as its number inside account change messages; the receiver acts only on Docusign.
    /// </summary>
    public enum ThirdPartyAppName
    {
      Test = -1,
      Empty = 0,
      Docusign = 1
    }
    #endregion
    #region Message Types
    /// <summary>
    /// Common header of every message. The receiver deserializes into this type first only to read
    /// Title, and any other properties are ignored at that step.
    /// </summary>
    [Serializable]
    public class BaseLFMessage
    {
      public Guid Guid { get; set; }

      public MessageTitle Title { get; set; }
    }

    [Serializable]
    public class ThirdPartyAccountInfoChangeMessage : BaseLFMessage
    {
      public ThirdPartyAppName ThirdPartyAppName { get; set; }
      public Dictionary<string, string> Metadata { get; set; }

      /// <summary>
      /// Sets a new Guid and the matching Title, so the message can be published as constructed.
      /// </summary>
      public ThirdPartyAccountInfoChangeMessage()
      {
        Guid = Guid.NewGuid();
        Title = MessageTitle.ThirdPartyAccountInfoChange;
      }
    }

    [Serializable]
    public class SessionActivityNotification : BaseLFMessage
    {
      public string SessionGuid { get; set; }
      public string Action { get; set; }
      public string Source { get; set; }
      public string Repository { get; set; }
      public Dictionary<string, string> Metadata { get; set; }
      public SessionActivityNotification()
      {
        Guid = Guid.NewGuid();
        Title = MessageTitle.SessionActivityNotification;
      }
    }

    [Serializable]
    public class FolderChangeSubscriptionNotification : BaseLFMessage
    {
      public string SessionGuid { get; set; }
      public string SessionKeyHash { get; set; }
      public int FolderId { get; set; }
      public string Repository { get; set; }
      public bool Subscribe { get; set; }
      public Dictionary<string, string> Metadata { get; set; }
      public FolderChangeSubscriptionNotification()
      {
        Guid = Guid.NewGuid();
        Title = MessageTitle.FolderChangeSubscription;
      }
    }

    /// <summary>
    /// Unlike the other message types it has no constructor that sets Title and Guid, so the sender
    /// fills them in.
    /// </summary>
    [Serializable]
    public class LongPollNotificationMessage : BaseLFMessage
    {
      public string Key { get; set; }
      public string Message { get; set; }
      public string SessionGuid { get; set; }
    }
    #endregion
    #region Fields

    /// <summary>
    /// Set after the first attempt in on-premise mode, whether or not Redis was reached, so a
    /// failed connection is not tried again by later calls.
    /// </summary>
    private static bool s_initialized = false;
    private static DistributedClient folderChangeClient;
    /// <summary>
    /// Both stay null when no connection string is set or connecting fails; the send methods test
    /// s_subscriber for null and skip publishing.
    /// </summary>
    private static IConnectionMultiplexer s_redisClient = null;
    private static ISubscriber s_subscriber = null;
    /// <summary>
    /// One channel name serves both publishing and subscribing, so each server also receives its
    /// own messages.
    /// </summary>
    private static string s_pubsubChannel = "";
    /// <summary>
    /// Sequence number for test messages, incremented atomically.
    /// </summary>
    private static long s_messageCounter = 0;
    #endregion

    #region Methods

    public static void InitializeRedisChannel()
    {
      if (s_initialized)
      {
        return;
      }
      // Outside on-premise mode the method returns without setting s_initialized, so the mode is
      // checked again on every call.
      if (Util.OperationMode.Mode != Util.Mode.OnPremise)
        return;

      if (folderChangeClient == null)
      {
        folderChangeClient = new DistributedClient();
      }

      string redisConnectionString = ConfigurationManager.AppSettings["RedisConnectionString"];
      s_pubsubChannel = ConfigurationManager.AppSettings["RwsBroadcastChannelName"];

      if (!string.IsNullOrEmpty(redisConnectionString))
      {
        // connect to redis
        try
        {
          // A StackExchange.Redis feature flag asking the library not to run completions on its
          // own reader thread; it is set before connecting.
          ConnectionMultiplexer.SetFeatureFlag("preventthreadtheft", true);
          s_redisClient = ConnectionMultiplexer.Connect(redisConnectionString);
          s_subscriber = s_redisClient.GetSubscriber();
          // The handler runs for every message on the channel. Its own try block logs failures, so
          // a bad payload is only logged.
          s_subscriber.Subscribe(s_pubsubChannel, (channel, msg) =>
          {
            try
            {
              if (msg.HasValue)
              {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                BaseLFMessage baseMsg = serializer.Deserialize<BaseLFMessage>(msg);
                switch (baseMsg.Title)
                {
                  case MessageTitle.ThirdPartyAccountInfoChange:
                    {
                      ThirdPartyAccountInfoChangeMessage accountChangeMsg = serializer.Deserialize<ThirdPartyAccountInfoChangeMessage>(msg);
                      switch (accountChangeMsg.ThirdPartyAppName)
                      {
                        case ThirdPartyAppName.Docusign:
                          // A Metadata dictionary without a repoName entry leaves the cache
                          // untouched.
                          if (accountChangeMsg.Metadata.TryGetValue("repoName", out string repoName))
                            DSProxyInfo.ClearDSProxyCache(repoName);
                          break;
                      }
                    }
                    break;
                  case MessageTitle.FolderChangeSubscription:
                    {
                      Logger.LogMessage(Logger.LogLevel.Informational, "Received FolderChangeSubscription: {0}", msg);
                      FolderChangeSubscriptionNotification subscriptionMsg = serializer.Deserialize<FolderChangeSubscriptionNotification>(msg);
                      ProcessFolderChangeSubscriptionNotification(subscriptionMsg);
                    }
                    break;
                  default:
                    break;
                }
              }
            }
            catch (Exception ex)
            {
              Logger.LogMessage(Logger.LogLevel.Debug, string.Format("Error processing redis message: {0}", ex));
              Logger.LogCriticalException(ex);
            }
          });
          Logger.LogMessage(Logger.LogLevel.Debug, "Subscribed to redis.");
        }
        catch (Exception ex)
        {
          Logger.LogMessage(Logger.LogLevel.Debug, string.Format("Error subscribing to redis: {0}", ex));
          Logger.LogCriticalException(ex);
        }
      }
      else
      {
        Logger.LogMessage(Logger.LogLevel.Debug, "Redis connection string not configured.");
      }

      s_initialized = true;
    }

    /// <summary>
    /// Applies a subscribe or unsubscribe request for one folder. The session is looked up in
    /// global web storage by repository and session key hash, then the folder id is resolved in
    /// that session. A missing session, a missing entry or a non-folder entry is logged and
    /// ignored.
    /// </summary>
    private static void ProcessFolderChangeSubscriptionNotification(FolderChangeSubscriptionNotification subscriptionMsg)
    {
      // Every server receives the broadcast, but only the one that folderChangeClient matches to
      // the session guid carries on.
      if (!folderChangeClient.CurrentHostMatchesKey(subscriptionMsg.SessionGuid))
      {
        Logger.LogMessage(Logger.LogLevel.Informational, "ProcessFolderChangeSubscriptionNotification: Current host not responsible for session guid {0}", StringUtil.SafeSessionId(subscriptionMsg.Guid.ToString()));
        return;
      }

      // Repository and key hash are lowercased, so the storage path does not depend on the
      // sender's casing.
      IStorageCell<ISession> storageInstance = StorageCenterHelper.GetGlobalWebStorage().GetStorage<ISession>("rasession/" + subscriptionMsg.Repository.ToLower() + "/" + subscriptionMsg.SessionKeyHash.ToLower(), WebStorageTech.Normal, WebStorageType.VirtualDirectory);
      ISession session = storageInstance.Read();
      if (session == null)
      {
        Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeSubscription: No session found. Session guid: {0}, sessionKey  hash: {1}, repository: {2}", StringUtil.SafeSessionId(subscriptionMsg.Guid.ToString()), subscriptionMsg.SessionKeyHash, subscriptionMsg.Repository);
        return;
      }

      try
      {
        EntryInfo entryInfo = Entry.TryGetEntryInfo(subscriptionMsg.FolderId, session);
        if (entryInfo != null)
        {
          // The entry must be a folder; any other entry type is logged as incorrect.
          FolderInfo folderInfo = entryInfo as FolderInfo;
          if (folderInfo != null)
          {
            CloudFolderNotificationService cloudNotificationService = new CloudFolderNotificationService();
            if (subscriptionMsg.Subscribe == true)
            {
              cloudNotificationService.SubscribeToFolderChanges(subscriptionMsg.SessionGuid, folderInfo);
            }
            else
            {
              cloudNotificationService.UnsubscribeToFolderChanges(subscriptionMsg.SessionGuid, folderInfo);
            }
          }
          else
          {
            Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeSubscription: Incorrect entry type. Session guid: {0}, repository: {1}, folder id: {2}", StringUtil.SafeSessionId(subscriptionMsg.Guid.ToString()), subscriptionMsg.Repository, subscriptionMsg.FolderId);
          }
        }
        else
        {
          Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeSubscription: Folder not found. Session guid: {0}, repository: {1}, folder id: {2}", StringUtil.SafeSessionId(subscriptionMsg.Guid.ToString()), subscriptionMsg.Repository, subscriptionMsg.FolderId);
        }
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
      }
    }

    /// <summary>
    /// Wraps a long-poll message for broadcast. The inner payload is serialized to a string first
    /// and stored in Message, so receivers must deserialize twice. A null msg throws here and is
    /// logged.
    /// </summary>
    private static void InternalSendMessage(string sessionId, Web.Util.LongPollMessage msg)
    {
      try
      {
        var serializer = new JavaScriptSerializer();
        LongPollNotificationMessage redisMsg = new LongPollNotificationMessage()
        {
          Title = MessageTitle.LongPollNotification,
          Guid = Guid.NewGuid(),
          Key = msg.Key,
          Message = serializer.Serialize(msg.Message),
          SessionGuid = sessionId
        };
        s_subscriber.Publish(s_pubsubChannel, serializer.Serialize(redisMsg));
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
      }
    }

    /// <summary>
    /// The null-conditional on msg keeps the debug log line from throwing; InternalSendMessage
    /// catches the exception that follows.
    /// </summary>
    public static void SendMessage(string sessionId, Web.Util.LongPollMessage msg)
    {
      RwsLongPoll.InitializeRedisChannel();
      if (s_subscriber == null)
        return;
      Logger.LogMessage(Logger.LogLevel.Debug, "SendMessage. Message type: " + msg?.Key);
      InternalSendMessage(sessionId, msg);
    }

    public static void SendMessage(ThirdPartyAccountInfoChangeMessage msg)
    {
      RwsLongPoll.InitializeRedisChannel();
      if (s_subscriber == null)
        return;
      Logger.LogMessage(Logger.LogLevel.Debug, "SendMessage. Message type: ThirdPartyAccountInfoChange");
      try
      {
        var serializer = new JavaScriptSerializer();
        // The message keeps the Guid and Title that its constructor set.
        s_subscriber.Publish(s_pubsubChannel, serializer.Serialize(msg));
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
      }
    }

    #region Test Methods
    /// <summary>
    /// Payload for SendTestMessage; JavaScriptSerializer also serializes public fields, so these
    /// plain fields reach the wire.
    /// </summary>
    private class TestMessage
    {
      public long MessageNum = 0;
      public string InnerMessage = "";
      public string SessionId = "";
      public string TimeStamp = "";
    }

    /// <summary>
    /// Sends a numbered test payload timestamped in UTC in round-trip ISO 8601 format. The session
    /// id embedded in the payload passes through SafeSessionId, while the id used for routing is
    /// passed as given.
    /// </summary>
    public static void SendTestMessage(string sessionId, string messageText)
    {
      try
      {
        Web.Util.LongPollMessage msg = new Web.Util.LongPollMessage()
        {
          Key = "TestMessage",
          Message = new TestMessage()
          {
            InnerMessage = messageText,
            MessageNum = Interlocked.Increment(ref s_messageCounter),
            SessionId = StringUtil.SafeSessionId(sessionId),
            TimeStamp = DateTime.UtcNow.ToString("O")
          }
        };
        SendMessage(sessionId, msg);
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
      }
    }

    /// <summary>
    /// Publishes a page-load activity note for the repository's web storage session. The
    /// notification is built before initialization, so a null repo throws into the outer catch and
    /// is logged. This class's own receiver does not act on this title.
    /// </summary>
    public static void SendPageLoadedNotification(WARepository repo, string pageName)
    {
      try
      {
        SessionActivityNotification sessionAction = new SessionActivityNotification()
        {
          Action = "PageLoad",
          Source = "WebAccess",
          Repository = repo.Name,
          SessionGuid = repo.WebStorageSessionId,
          Metadata = new Dictionary<string, string> { { "Page", pageName } }
        };
        RwsLongPoll.InitializeRedisChannel();
        if (s_subscriber == null)
          return;
        try
        {
          var serializer = new JavaScriptSerializer();
          s_subscriber.Publish(s_pubsubChannel, serializer.Serialize(sessionAction));
        }
        catch (Exception ex)
        {
          Logger.LogImportantException(ex);
        }
      }
      catch (Exception ex)
      {
        Logger.LogImportantException(ex);
      }
    }
    #endregion
    #endregion
  }
}
