using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps the engine's log lines in output_log.txt in the data folder. Lines are gathered from the
/// moment Ins is first used and appended to the file on Flush (Main calls it on quit) and whenever
/// MAX_PENDING_LINES are waiting. A file grown past MAX_FILE_BYTES is moved to output_log_old.txt
/// before the next write, so at most two files are kept.
/// </summary>
public class OutputLog
{
    public static OutputLog Ins = new OutputLog();

    const string LOG_FILE = "output_log.txt";
    const string OLD_LOG_FILE = "output_log_old.txt";
    const int MAX_PENDING_LINES = 100;
    const long MAX_FILE_BYTES = 1024 * 1024;

    readonly List<string> mPending = new List<string>();

    private OutputLog()
    {
        Application.RegisterLogCallback(OnLog);
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        bool full;
        lock (mPending)
        {
            mPending.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + type + "] " + condition);
            // Errors carry where they came from; ordinary lines do not need it.
            if ((type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                && !string.IsNullOrEmpty(stackTrace))
            {
                mPending.Add(stackTrace.TrimEnd());
            }
            full = mPending.Count >= MAX_PENDING_LINES;
        }
        if (full)
        {
            Flush();
        }
    }

    /// <summary>
    /// Appends the waiting lines to the file. A failed write is dropped silently: logging it would
    /// come back here.
    /// </summary>
    public void Flush()
    {
        string text;
        lock (mPending)
        {
            if (mPending.Count == 0)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (string line in mPending)
            {
                sb.Append(line).Append('\n');
            }
            mPending.Clear();
            text = sb.ToString();
        }

        try
        {
            string path = Utils.GetDataLocalFilePath(LOG_FILE);
            FileInfo file = new FileInfo(path);
            if (file.Exists && file.Length > MAX_FILE_BYTES)
            {
                string oldPath = Utils.GetDataLocalFilePath(OLD_LOG_FILE);
                if (File.Exists(oldPath))
                {
                    File.Delete(oldPath);
                }
                File.Move(path, oldPath);
            }
            File.AppendAllText(path, text, Encoding.UTF8);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}
