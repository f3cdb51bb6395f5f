/*
 * Fetches the "Ball" sheet table through CloudConnectorCore and passes the parsed rows to whatever
 * is subscribed to loadAllBallAction. LoadAllBall starts the request and raises isLoading;
 * LoadedAndParseData must then be called with the reply, and it clears the flag whatever the query
 * type is.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class BallDataUtill
{
    static string _tableName = "Ball";
	public static bool isLoading = false;
	public static Action< BallSpriteDownData[] > loadAllBallAction;
    public static void LoadAllBall()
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
            // Only the first JSON string is parsed, and an empty jsonData list throws here.
            BallSpriteDownData[] allData = GSFUJsonHelper.JsonArray<BallSpriteDownData>( jsonData[ 0] );
                
		    if( loadAllBallAction != null ) { loadAllBallAction( allData ); }
				
			break;
		case CloudConnectorCore.QueryType.getObjects :
		case CloudConnectorCore.QueryType.getAllTables :
			break;
		}
	}
}
