/*
 * Sends error logs over UDP through log4net once a static constructor has configured an appender
 * from a host:port setting. Each logging method checks the enabled flag set at the end of that
 * setup, so nothing is sent if setup failed. Messages without a '[' get a JSON block of extra
 * data, including the context, added before the stack trace.
 */
using System;
using log4net;
using log4net.Appender;
using log4net.Layout;
using System.Net;
using System.Linq;
using System.Collections.Generic;
using log4net.Core;
using MiniJSON;

internal static class RemoteLogger
{
    static RemoteLogger()
    {
        try
        {
            RemoteLogger.logger = LogManager.GetLogger(StringDecoder.GetString(-1602759676) + StringDecoder.GetString(-1602759672));
            RemoteLogger.appender = new UdpAppender();
            RemoteLogger.layout = new PatternLayout(StringDecoder.GetString(-1602759622));
            RemoteLogger.layout.ActivateOptions();
            RemoteLogger.appender.Layout = RemoteLogger.layout;
            string text;
            int num = 0;
            if (!SettingsLookup.TryGetSetting<string>(StringDecoder.GetString(-1602797764), out text))
            {
            }
            // A value such as host:5000 splits into host and port 5000; a value with no colon
            // skips configuration and leaves logging off without an error.
            if (text.Contains(':'))
            {
                string[] array = text.Split(new char[]
                {
                    ':'
                });
                text = array[0];
                num = Convert.ToInt32(array[1]);
                // The first address that DNS returns for the host is used.
                RemoteLogger.appender.RemoteAddress = Dns.GetHostEntry(text).AddressList[0];
                RemoteLogger.appender.RemotePort = num;
                // The Warn threshold lets the Error calls below through and drops lower levels
                // sent to this appender.
                RemoteLogger.appender.Threshold = Level.Warn;
                RemoteLogger.appender.ActivateOptions();
                log4net.Config.BasicConfigurator.Configure(RemoteLogger.appender);
                // Enabled is set last, so any exception above, from parsing the port or resolving
                // the host, leaves logging off and only writes a local error.
                RemoteLogger.enabled = true;
            }
        }
        catch
        {
            Utility.Console.LogError(StringDecoder.GetString(-1602759561));
        }
    }

    public static void LogErrorWithData(string message, string context, string stackTrace, Dictionary<string, string> data)
    {
        if (RemoteLogger.enabled)
        {
            string text = string.Empty;
            // A message that already contains '[' is sent without the data block, keeping only the
            // separators and the stack trace.
            if (!message.Contains('['))
            {
                text = StringDecoder.GetString(-1602790778);
                if (data is null)
                {
                    data = new Dictionary<string, string>();
                }
                // When data is supplied, the context entry is written into the caller's own
                // dictionary, replacing any earlier value under that key.
                data[StringDecoder.GetString(-1602759523)] = context;
                text = FastConcatUtility.FastConcat(text, Json.Serialize(data), StringDecoder.GetString(-1602790724));
            }
            RemoteLogger.logger.Error(FastConcatUtility.FastConcat(message, StringDecoder.GetString(-1602810258), text, StringDecoder.GetString(-1602759537), stackTrace));
        }
    }

    public static void LogErrorWithDefaultContext(string message, string context, string stackTrace, Dictionary<string, string> data)
    {
        if (RemoteLogger.enabled)
        {
            string text = string.Empty;
            if (!message.Contains('['))
            {
                text = StringDecoder.GetString(-1602790778);
                if (data is null)
                {
                    // A copy of the shared default data is made per call, so the context entry
                    // does not leak into later or concurrent calls.
                    data = new Dictionary<string, string>(RemoteLogger.defaultData);
                }
                data[StringDecoder.GetString(-1602759523)] = context;
                text = FastConcatUtility.FastConcat(text, Json.Serialize(data), StringDecoder.GetString(-1602790724));
            }
            RemoteLogger.logger.Error(FastConcatUtility.FastConcat(message, StringDecoder.GetString(-1602810258), text, StringDecoder.GetString(-1602759537), stackTrace));
        }
    }

    public static void LogException(Exception exception)
    {
        // Passing null data makes the call start from a copy of defaultData, with an empty
        // context.
        RemoteLogger.LogErrorWithDefaultContext(exception.Message, string.Empty, exception.StackTrace, null);
    }

    private static ILog logger;

    private static UdpAppender appender;

    private static PatternLayout layout;

    private static bool enabled;

    private static Dictionary<string, string> defaultData = new Dictionary<string, string>();
}
