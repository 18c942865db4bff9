using System;
using Microsoft.ServiceHosting.ServiceRuntime;
using Microsoft.Samples.ServiceHosting.StorageClient;

namespace FauxWork
{
    public static class FauxWorkerSample
    {
        // Queueing credentials / parameters
        private static QueueStorage Qsvc =
            QueueStorage.Create(StorageAccountInfo.GetDefaultQueueStorageAccountFromConfiguration());
        /// <summary>
        /// Both fields are built from configuration on first use of the class, so a missing setting
        /// fails there, before Start logs anything.
        /// </summary>
        private static MessageQueue q =
            Qsvc.GetQueue(RoleManager.GetConfigurationSetting("ProcessStringsInboundQueue"));

        public static void Start()
        {
            RoleManager.WriteToLog("Information", "Worker Process entry point called");

            // The loop never exits; Start does not return while the role runs.
            while (true)
            {
                Message msg = q.GetMessage();
                if (msg != null)
                {
                    RoleManager.WriteToLog("Information", string.Format("Received Message Enter: {0} : {1}", DateTime.Now.ToString(), msg.ContentAsString()));

                    // ContentAsString is read again here and at exit rather than reusing a single
                    // value.
                    string formerString = msg.ContentAsString();

                    // Delegate the work to the ProcessString method
                    string finalString = ProcessString(formerString);

                    // Delegate the storage of the results to StoreResult
                    StoreResults(formerString, finalString);

                    // Deleting only after StoreResults returns means a failure in processing or
                    // storage leaves the message on the queue, so it can be received again after
                    // its visibility timeout; handling must tolerate repeats.
                    q.DeleteMessage(msg);
                    RoleManager.WriteToLog("Information", string.Format("Received Message Exit: {0} : {1}", DateTime.Now.ToString(), msg.ContentAsString()));
                }
                else
                {
                    RoleManager.WriteToLog("Information", string.Format("No Message Sleep: {0} ", DateTime.Now.ToString()));
                    // The one-second pause applies only when the queue is empty, so a busy queue
                    // is drained without delay.
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        private static string ProcessString(string originalString)
        {
            RoleManager.WriteToLog("Information", string.Format("ProcessString Enter: {0} : {1}", DateTime.Now.ToString(), originalString));

            // This method does the actual work of reversing a string
            int length = originalString.Length;
            char[] charArray = new char[length];
            for (int i = 0; i < length; i++)
            {
                // Index (length - 1) - i walks from the end, so "abc" gives 'c','b','a'; an empty
                // string yields an empty result.
                charArray[i] = originalString[(length - 1) - i];
            }

            RoleManager.WriteToLog("Information", string.Format("ProcessString Exit: {0} : {1}", DateTime.Now.ToString(), originalString));
            return new string(charArray);
        }

        private static void StoreResults(string originalString, string finalString)
        {
            RoleManager.WriteToLog("Information", string.Format("StoreResults : {0} : {1}->{2}", DateTime.Now.ToString(), originalString, finalString));
            // This method just simulates the storage of the results.
            // If the results were actually stored in a database somewhere,
            // then StoreResults would contain the actual implementation of the result storage
        }

    }
}
