// Stand-in for the sheet service's connector, whose web service cannot be reached: a table is
// read from <tablesFolder>/<name>.csv (header row, then one row a line, no quoted commas), its
// rows turned into a JSON array of objects, and the reply handed to the registered listeners on
// the next frame, as a web reply would come.
using System;
using System.Collections.Generic;
using System.Globalization;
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
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        foreach (string line in lines.Skip(1))
        {
            string[] cells = line.Split(',');
            Dictionary<string, object> row = new Dictionary<string, object>();
            for (int i = 0; i < header.Length && i < cells.Length; i++)
            {
                double number;
                string cell = cells[i].Trim();
                if (cell.Length == 0)
                {
                    continue;
                }
                row[header[i].Trim()] = double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : cell;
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
