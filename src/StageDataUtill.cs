using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Requests the Stage table. LoadedAndParseData receives the reply and clears isLoading.
/// </summary>
public static class StageDataUtill
{
    static string _tableName = "Stage";
	public static bool isLoading = false;
	public static Action< StageDownData[] > loadAllStageAction;
    public static void LoadAllStageData()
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
            // Reads jsonData[0] only, and an empty list throws.
            StageDownData[] allData = GSFUJsonHelper.JsonArray<StageDownData>( jsonData[ 0] );
                
		    // The parsed stages go nowhere unless loadAllStageAction is set.
		    if( loadAllStageAction != null ) { loadAllStageAction( allData ); }
				
			break;
		case CloudConnectorCore.QueryType.getObjects :
		case CloudConnectorCore.QueryType.getAllTables :
			break;
		}
	}
}
