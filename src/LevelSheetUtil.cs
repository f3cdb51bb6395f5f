/*
 * Loads the "Setting" table as LevelDownData rows and passes them to loadAllLevelAction. isLoading
 * marks the time between LoadAllLevel and the call to LoadedAndParseData, which resets it for any
 * query type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class LevelSheetUtil
{
    static string _tableName = "Setting";
	public static bool isLoading = false;
	public static Action< LevelDownData[] > loadAllLevelAction;
    public static void LoadAllLevel()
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
            // Reads only the first JSON entry, and an empty jsonData list throws here.
            LevelDownData[] allData = GSFUJsonHelper.JsonArray<LevelDownData>( jsonData[ 0] );
                
		    if( loadAllLevelAction != null ) { loadAllLevelAction( allData ); }
				
			break;
		case CloudConnectorCore.QueryType.getObjects :
		case CloudConnectorCore.QueryType.getAllTables :
			break;
		}
	}
}
