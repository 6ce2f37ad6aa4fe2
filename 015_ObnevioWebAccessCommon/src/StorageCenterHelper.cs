/*
 * Builds the shared StorageCenter that backs the web-storage state servers, and hands out those
 * state servers per session. On first use, GetStorageCenter chooses between a DynamoDB-backed hub
 * and an in-memory hub, depending on whether persistent storage mode is on, and caches the result
 * in a static field. GetWebStorage and GetGlobalWebStorage wrap that single instance in a new
 * StorageCenterStateServer for each call, with the session ID passed through SanitizeSessionId.
 * Both builders route StorageCenter log events into the application Logger at mapped levels.
 */
using Amazon.DynamoDBv2;
using Obnevio.StorageCenter;
using Obnevio.StorageCenter.Dynamo;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;

namespace Obnevio.WebAccess.Common
{
    public class StorageCenterHelper
    {
        private const int SESSIONID_TRUNCATE_LENGTH = 20;

        /// <summary>
        /// Built lazily by GetStorageCenter, and reused by every state server after the first call.
        /// </summary>
        private static Obnevio.StorageCenter.StorageCenter s_storageCenter = null;

        private static Obnevio.StorageCenter.StorageCenter GetStorageCenter()
        {
            // The instance builders are instance methods because their log handlers are instance
            // methods, so a throwaway helper object is created here.
            if (s_storageCenter == null)
            {
                StorageCenterHelper helper = new StorageCenterHelper();

                if (Obnevio.WebAccess.WebStorage.WebStorageUtil.PersistentStorageMode())
                    s_storageCenter = helper.GetDynamoStorageCenter();
                else
                    s_storageCenter = helper.GetInMemoryStorageCenter();
            }

            return s_storageCenter;
        }

        /// <summary>
        /// A 36-character string that parses as a GUID is returned unchanged. Any other value is
        /// cut to its first 20 characters, so a 24-character ID loses its last 4 characters. A null
        /// sessionId throws on the Length check.
        /// </summary>
        public static string SanitizeSessionId(string sessionId)
        {
            // If the session ID is a valid UUID then return it unmodified.
            System.Guid guid;
            if (sessionId.Length == 36 && System.Guid.TryParse(sessionId, out guid))
                return sessionId;

            // Otherwise, truncate the session ID if it is too long.
            // This is required for building a C# Dictionary key for web storage.
            if (sessionId.Length > SESSIONID_TRUNCATE_LENGTH)
                sessionId = sessionId.Substring(0, SESSIONID_TRUNCATE_LENGTH);

            return sessionId;
        }

        public static Obnevio.WebAccess.WebStorage.IStateServer GetWebStorage(string sessionId)
        {
            Obnevio.WebAccess.WebStorage.StorageOptions option = new Obnevio.WebAccess.WebStorage.StorageOptions();
            option.SessionID = SanitizeSessionId(sessionId);

            // The storage technology listed here matches the one GetStorageCenter chose, because
            // both branches test the same mode flag.
            if (Obnevio.WebAccess.WebStorage.WebStorageUtil.PersistentStorageMode())
                option.PersistentStorageTech = new List<StorageTech>() { StorageTech.Dynamo };
            else
                option.PersistentStorageTech = new List<StorageTech>() { StorageTech.Memory };

            return new Obnevio.WebAccess.WebStorage.StorageCenterStateServer(GetStorageCenter(), option);
        }

        public static Obnevio.WebAccess.WebStorage.IStateServer GetLegacyWebStorage(string sessionId)
        {
            // Uses the older WebStorageUtil path instead of the shared StorageCenter, but applies
            // the same session-ID sanitizing.
            return Obnevio.WebAccess.WebStorage.WebStorageUtil.GetWebStorage(SanitizeSessionId(sessionId));
        }

        /// <summary>
        /// Get a storage object specifically designed for global information. That is to say, this object's data is applied to ALL zone hosting nodes.
        /// Should only be used for configuration information and other 'seldom set' data.
        /// </summary>
        public static Obnevio.WebAccess.WebStorage.IStateServer GetGlobalWebStorage()
        {
            // "<global>" is 8 characters long and not a GUID, so SanitizeSessionId returns it
            // unchanged and all callers share one key.
            return GetWebStorage("<global>");
        }


        /// <summary>
        /// Has a single in-memory persistent factory, no read-only caches and no distributed lock
        /// providers, so stored data exists only inside this process.
        /// </summary>
        private Obnevio.StorageCenter.StorageCenter GetInMemoryStorageCenter()
        {
            EventHandlerLogger logger = new EventHandlerLogger();
            logger.OnDebug += EventHandlerLogger_OnDebug;
            logger.OnErrorException += EventHandlerLogger_OnErrorException;
            logger.OnErrorMessage += EventHandlerLogger_OnErrorMessage;
            logger.OnErrorMessageWithException += EventHandlerLogger_OnErrorMessageWithException;
            logger.OnCriticalException += EventHandlerLogger_OnCriticalException;
            logger.OnCriticalMessageWithException += EventHandlerLogger_OnCriticalMessageWithException;
            logger.OnMessage += EventHandlerLogger_OnMessage;

            Obnevio.StorageCenter.Memory.MemoryPersistentStorageFactory memoryPersistentStorageFactory =
                new Obnevio.StorageCenter.Memory.MemoryPersistentStorageFactory();

            StorageHub storageHub = new StorageHub(new StorageCenterParameter()
            {
                ReadonlyCacheFactoryList = new List<IReadonlyCacheFactory>(),
                PersistentStorageFactoryList = new List<IPersistentStorageFactory>() { memoryPersistentStorageFactory },
                DistributedLockProviderFactoryList = new List<IDistributedLockProviderFactory>(),
                ScopedCacheFactory = new LocalStorageFactory()
            });

            StorageContext context = new StorageContext(logger);
            // Debug is the lowest level, so every StorageCenter message reaches the handlers, and
            // the Logger decides what is kept.
            context.MinLogLevel = LogLevel.Debug;

            return new Obnevio.StorageCenter.StorageCenter(storageHub, context);
        }

        private Obnevio.StorageCenter.StorageCenter GetDynamoStorageCenter()
        {
            EventHandlerLogger logger = new EventHandlerLogger();
            logger.OnDebug += EventHandlerLogger_OnDebug;
            logger.OnErrorException += EventHandlerLogger_OnErrorException;
            logger.OnErrorMessage += EventHandlerLogger_OnErrorMessage;
            logger.OnErrorMessageWithException += EventHandlerLogger_OnErrorMessageWithException;
            logger.OnCriticalException += EventHandlerLogger_OnCriticalException;
            logger.OnCriticalMessageWithException += EventHandlerLogger_OnCriticalMessageWithException;
            logger.OnMessage += EventHandlerLogger_OnMessage;

            // All three settings are required. A missing or empty value throws while the
            // StorageCenter is being built, so the first web-storage request fails instead of
            // falling back to memory.
            string appName = System.Configuration.ConfigurationManager.AppSettings["WebStorageApplicationName"];
            string tableName = System.Configuration.ConfigurationManager.AppSettings["WebStorageTableName"];
            string region = System.Configuration.ConfigurationManager.AppSettings["AWSRegion"];
            if (String.IsNullOrEmpty(appName))
                throw new Exception("Empty WebStorageApplicationName");
            if (String.IsNullOrEmpty(tableName))
                throw new Exception("Empty WebStorageTableName");
            if (String.IsNullOrEmpty(region))
                throw new Exception("Empty AWSRegion");

            // The application name is set before the hub is created, so it applies to all storage
            // built from it.
            Obnevio.WebAccess.WebStorage.WebStorageUtil.SetApplicationName(appName);

            AmazonDynamoDBConfig config = new AmazonDynamoDBConfig();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(region);
            AmazonDynamoDBClient client = new AmazonDynamoDBClient(config);
            // DescribeTable throws if the table does not exist or cannot be reached in that
            // region, which makes the failure appear during setup rather than on the first read or
            // write.
            client.DescribeTable(tableName);

            Obnevio.StorageCenter.Dynamo.DynamoPersistentStorageFactory dynamoPersistentStorageFactory =
                new DynamoPersistentStorageFactory(client, tableName);

            StorageHub storageHub = new StorageHub(new StorageCenterParameter()
            {
                ReadonlyCacheFactoryList = new List<IReadonlyCacheFactory>(),
                PersistentStorageFactoryList = new List<IPersistentStorageFactory>() { dynamoPersistentStorageFactory },
                DistributedLockProviderFactoryList = new List<IDistributedLockProviderFactory>(),
                ScopedCacheFactory = new LocalStorageFactory()
            });

            StorageContext context = new StorageContext(logger);
            context.MinLogLevel = LogLevel.Debug;

            return new Obnevio.StorageCenter.StorageCenter(storageHub, context);
        }

        private void EventHandlerLogger_OnMessage(object sender, string e)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "[StorageCenter] {0}", e.Trim());
        }

        /// <summary>
        /// StorageCenter error exceptions are logged at informational level, and messages from
        /// critical events are logged at Critical.
        /// </summary>
        private void EventHandlerLogger_OnErrorException(object sender, Exception e)
        {
            Logger.LogInformationalException(e);
        }

        private void EventHandlerLogger_OnCriticalMessageWithException(object sender, LogPackage e)
        {
            Logger.LogMessage(Logger.LogLevel.Critical, "[StorageCenter] {0}", e.Message.Trim());
            Logger.LogCriticalException(e.Exception);
        }

        private void EventHandlerLogger_OnCriticalException(object sender, Exception e)
        {
            Logger.LogCriticalException(e);
        }

        private void EventHandlerLogger_OnErrorMessageWithException(object sender, LogPackage e)
        {
            // Error messages that carry an exception are logged as Important, with the exception
            // logged alongside.
            Logger.LogMessage(Logger.LogLevel.Important, "[StorageCenter] {0}", e.Message.Trim());
            Logger.LogImportantException(e.Exception);
        }

        private void EventHandlerLogger_OnErrorMessage(object sender, string e)
        {
            Logger.LogMessage(Logger.LogLevel.Informational, "[StorageCenter] {0}", e.Trim());
        }

        private void EventHandlerLogger_OnDebug(object sender, string e)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "[StorageCenter] {0}", e.Trim());
        }
    }
}
