/*
 * Loads the "Endless" table and hands the parsed EndlessDownData rows to loadAllEndlessAction. The
 * isLoading flag is raised by LoadAllEndlessData and lowered when LoadedAndParseData is called
 * with the reply, for every query type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class EndlessDataUtill
{
    static string _tableName = "Endless";
	public static bool isLoading = false;
	public static Action< EndlessDownData[] > loadAllEndlessAction;
    public static void LoadAllEndlessData()
    {
		CloudConnectorCore.GetTable(_tableName);
        isLoading = true;
    }
		
	public static void LoadedAndParseData(CloudConnectorCore.QueryType query, List<string> objTypeNames, List<string> jsonData)
    {
        
        isLoading = false;

        switch( query )
		{
            // Table Query
		case CloudConnectorCore.QueryType.getTable:
            // The whole table is expected as one JSON string in jsonData[0]; an empty list throws
            // here.
            EndlessDownData[] allData = GSFUJsonHelper.JsonArray<EndlessDownData>( jsonData[ 0] );
                
		    if( loadAllEndlessAction != null ) { loadAllEndlessAction( allData ); }
				
			break;
		case CloudConnectorCore.QueryType.getObjects :
		case CloudConnectorCore.QueryType.getAllTables :
			break;
		}
	}
}
