// Stand-in for the queue client library Microsoft.Samples.ServiceHosting.StorageClient, which no registry serves:
// only the members the worker calls, handing the work to Azure.Storage.Queues.
using Azure.Storage.Queues;
using Azure.Storage.Queues.Models;
using Microsoft.ServiceHosting.ServiceRuntime;

namespace Microsoft.Samples.ServiceHosting.StorageClient
{
    public class StorageAccountInfo
    {
        internal string ConnectionString;

        public static StorageAccountInfo GetDefaultQueueStorageAccountFromConfiguration()
        {
            return new StorageAccountInfo { ConnectionString = RoleManager.GetConfigurationSetting("QueueStorageConnectionString") };
        }
    }

    public class QueueStorage
    {
        private QueueServiceClient service;

        public static QueueStorage Create(StorageAccountInfo account)
        {
            return new QueueStorage { service = new QueueServiceClient(account.ConnectionString) };
        }

        public MessageQueue GetQueue(string name)
        {
            QueueClient client = service.GetQueueClient(name);
            client.CreateIfNotExists();
            return new MessageQueue { client = client };
        }
    }

    public class MessageQueue
    {
        internal QueueClient client;

        public Message GetMessage()
        {
            QueueMessage received = client.ReceiveMessage().Value;
            return received == null ? null : new Message { received = received };
        }

        public void DeleteMessage(Message msg)
        {
            client.DeleteMessage(msg.received.MessageId, msg.received.PopReceipt);
        }
    }

    public class Message
    {
        internal QueueMessage received;

        public string ContentAsString()
        {
            return received.Body.ToString();
        }
    }
}
