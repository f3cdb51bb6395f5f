// Stand-in for the sheet service's connector, whose web service cannot be reached: a table is
// read from <tablesFolder>/<name>.csv (header row, then one row a line, no quoted commas), its
// rows turned into a JSON array of objects, and the reply handed to the registered listeners on
// the next frame, as a web reply would come.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public static class CloudConnectorCore
{
    public enum QueryType
    {
        getObjects,
        getTable,
        getAllTables,
    }

    /// <summary>
    /// The folder that stands in for the web service: SHEETS_FOLDER, else Sheets in the working
    /// folder.
    /// </summary>
    public static string tablesFolder = Environment.GetEnvironmentVariable("SHEETS_FOLDER") ?? "Sheets";

    public static event Action<QueryType, List<string>, List<string>> processedResponseCallback;

    public static void GetTable(string tableName)
    {
        string[] lines = File.ReadAllLines(Path.Combine(tablesFolder, tableName + ".csv")).Where(l => l.Trim().Length > 0).ToArray();
        string[] header = lines[0].Split(',');
        // Cells stay text, as the service sends them; the parser reads numbers from text.
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        foreach (string line in lines.Skip(1))
        {
            string[] cells = line.Split(',');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int i = 0; i < header.Length && i < cells.Length; i++)
            {
                if (cells[i].Trim().Length > 0)
                {
                    row[header[i].Trim()] = cells[i].Trim();
                }
            }
            rows.Add(row);
        }
        string json = JsonConvert.SerializeObject(rows);
        new GameObject("[CloudConnector]").AddComponent<CloudConnectorReply>().Set(tableName, json);
    }

    internal static void Reply(string tableName, string json)
    {
        if (processedResponseCallback != null)
        {
            processedResponseCallback(QueryType.getTable, new List<string> { tableName }, new List<string> { json });
        }
    }
}

/// <summary>
/// Delivers one reply on its first Update, then goes.
/// </summary>
public class CloudConnectorReply : MonoBehaviour
{
    string tableName;
    string json;

    internal void Set(string tableName, string json)
    {
        this.tableName = tableName;
        this.json = json;
    }

    void Update()
    {
        Destroy(gameObject);
        CloudConnectorCore.Reply(tableName, json);
    }
}
