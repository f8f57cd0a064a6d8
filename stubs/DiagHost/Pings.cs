/*
 * Stand-in of the host's telemetry service: each ping is written as one JSON line (its type and
 * fields) to Pings.log in the App's data folder.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Alvovio.Help;

namespace Alvovio.Help.Pings
{
    public abstract class Ping
    {
        public string Type
        {
            get { return GetType().Name; }
        }

        public DateTime Time { get; } = DateTime.Now;
    }

    public static class JsonPing
    {
        private static readonly JsonSerializerOptions _Options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

        public static void Send(Ping ping)
        {
            string line = JsonSerializer.Serialize(ping, ping.GetType(), _Options) + Environment.NewLine;
            File.AppendAllText(Path.Combine(App.Current.DataFolder, "Pings.log"), line);
        }
    }

    /// <summary>
    /// Sent when it is made.
    /// </summary>
    public class PingStart : Ping
    {
        public PingStart(string name, string guid)
        {
            Name = name;
            Guid = guid;
            JsonPing.Send(this);
        }

        public string Name { get; private set; }
        public string Guid { get; private set; }
    }

    /// <summary>
    /// Sent when it is made; pairs with the PingStart of the same guid.
    /// </summary>
    public class PingStop : Ping
    {
        public enum StatusType
        {
            Success,
            Skipped
        }

        public PingStop(string name, string guid, StatusType status, double seconds)
        {
            Name = name;
            Guid = guid;
            Status = status;
            Seconds = seconds;
            JsonPing.Send(this);
        }

        public string Name { get; private set; }
        public string Guid { get; private set; }
        public StatusType Status { get; private set; }
        public double Seconds { get; private set; }
    }

    public enum UiActivityType
    {
        Enter
    }

    public enum UiModeType
    {
        Basic
    }

    public class UiAction : Ping
    {
        public UiActivityType Activity { get; set; }
        public UiModeType Mode { get; set; }
    }
}
