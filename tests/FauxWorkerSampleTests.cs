/*
 * Seeds the configured inbound queue in the local storage emulator with two strings, runs the
 * worker on a background thread with console output captured, and polls the log until the worker
 * reports an empty queue.
 */
using System;
using System.IO;
using System.Threading;
using Azure.Storage.Queues;
using FauxWork;
using Microsoft.ServiceHosting.ServiceRuntime;
using Xunit;

public class FauxWorkerSampleTests
{
    [Fact]
    public void StartReversesEachQueuedStringAndDeletesIt()
    {
        var queue = new QueueClient("UseDevelopmentStorage=true", RoleManager.GetConfigurationSetting("ProcessStringsInboundQueue"));
        queue.CreateIfNotExists();
        queue.ClearMessages();
        queue.SendMessage("abc");
        queue.SendMessage("");
        var written = new StringWriter();
        // The wrapper locks on itself, so lock (log) below reads the buffer without racing the
        // worker's writes.
        TextWriter log = TextWriter.Synchronized(written);
        Console.SetOut(log);
        new Thread(FauxWorkerSample.Start) { IsBackground = true }.Start();

        string text = "";
        for (int i = 0; i < 300 && !text.Contains("No Message Sleep"); i++)
        {
            Thread.Sleep(100);
            lock (log) text = written.ToString();
        }
        Assert.Contains(": abc->cba", text);
        Assert.Contains(" : ->", text);
        Assert.Equal(0, queue.GetProperties().Value.ApproximateMessagesCount);
    }
}
