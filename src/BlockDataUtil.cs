/*
 * Requests the "obstacleTemp" table and turns the reply into BlockDownData rows for
 * loadAllBlockDataAction. isLoading is true from LoadAllBlockData until LoadedAndParseData runs;
 * getObjects and getAllTables replies only clear that flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class BlockDataUtil
{
    static string _tableName = "obstacleTemp";
	public static bool isLoading = false;
	public static Action< BlockDownData[] > loadAllBlockDataAction;
    public static void LoadAllBlockData()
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
            // Parses only jsonData[0], and an empty list throws here; with no subscriber, the
            // parsed rows are dropped.
            BlockDownData[] allData = GSFUJsonHelper.JsonArray<BlockDownData>( jsonData[ 0] );
                
		    if( loadAllBlockDataAction != null ) { loadAllBlockDataAction( allData ); }
				
			break;
		case CloudConnectorCore.QueryType.getObjects :
		case CloudConnectorCore.QueryType.getAllTables :
			break;
		}
	}
}
