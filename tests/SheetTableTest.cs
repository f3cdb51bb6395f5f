/*
 * Tests the sheet loaders that read CSV tables through CloudConnectorCore. Each test points
 * tablesFolder at a fresh temporary folder, writes a table there and requests it. After one engine
 * frame, the parse callback registered for that load is expected to have turned the rows into
 * typed objects. Dispose restores the folder and deletes the temporary files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SheetTableTest : GameTest
{
    /// <summary>
    /// A GUID in the name gives each test instance its own folder, since xUnit constructs the class
    /// once per test.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "sheets-" + Guid.NewGuid());
    /// <summary>
    /// Captured when the field initialises, before the constructor replaces it, so Dispose can put
    /// the original folder back.
    /// </summary>
    readonly string savedFolder = CloudConnectorCore.tablesFolder;

    public SheetTableTest()
    {
        Directory.CreateDirectory(folder);
        CloudConnectorCore.tablesFolder = folder;
    }

    public override void Dispose()
    {
        CloudConnectorCore.tablesFolder = savedFolder;
        Directory.Delete(folder, true);
        base.Dispose();
    }

    /// <summary>
    /// Writes the table, asks for it with the loader registered, and lets the reply come.
    /// </summary>
    void Load(string table, string csv, Action<CloudConnectorCore.QueryType, List<string>, List<string>> parse, Action request, Func<bool> isLoading)
    {
        File.WriteAllText(Path.Combine(folder, table + ".csv"), csv);
        // The parser is subscribed only for this load and removed in finally, so later loads in
        // the same test don't run it again on other tables.
        CloudConnectorCore.processedResponseCallback += parse;
        try
        {
            request();
            // The request stays pending until a frame runs; one EngineLoop.Frame delivers the
            // reply and ends loading.
            Assert.True(isLoading());
            EngineLoop.Frame();
            Assert.False(isLoading());
        }
        finally
        {
            CloudConnectorCore.processedResponseCallback -= parse;
        }
    }

    [Fact]
    public void LoadersHandOnTypedRows()
    {
        BlockDownData[] blocks = null;
        BallSpriteDownData[] balls = null;
        EndlessDownData[] endless = null;
        LevelDownData[] levels = null;
        StageDownData[] stages = null;
        // Each loader hands its rows to a static action. These lambdas capture the rows for the
        // checks below, and finally resets every action to null so other tests see none.
        BlockDataUtil.loadAllBlockDataAction = rows => blocks = rows;
        BallDataUtill.loadAllBallAction = rows => balls = rows;
        EndlessDataUtill.loadAllEndlessAction = rows => endless = rows;
        LevelSheetUtil.loadAllLevelAction = rows => levels = rows;
        StageDataUtill.loadAllStageAction = rows => stages = rows;
        try
        {
            Load("obstacleTemp", "group,id,length,weight\nA,101,2.5,3", BlockDataUtil.LoadedAndParseData, BlockDataUtil.LoadAllBlockData, () => BlockDataUtil.isLoading);
            Load("Ball", "index,name,grade\n7,Lava,1\n8,Sky,2", BallDataUtill.LoadedAndParseData, BallDataUtill.LoadAllBall, () => BallDataUtill.isLoading);
            Load("Endless", "group,bo1_id,bo1_cnt,blockDistance\n3,base,2,4.5", EndlessDataUtill.LoadedAndParseData, EndlessDataUtill.LoadAllEndlessData, () => EndlessDataUtill.isLoading);
            Load("Setting", "group,pm_speed,pn_length\n2,2,1.25", LevelSheetUtil.LoadedAndParseData, LevelSheetUtil.LoadAllLevel, () => LevelSheetUtil.isLoading);
            Load("Stage", "group,ob6_id,ob6_cnt,gateLength\n5,needle,3,0.75", StageDataUtill.LoadedAndParseData, StageDataUtill.LoadAllStageData, () => StageDataUtill.isLoading);
        }
        finally
        {
            BlockDataUtil.loadAllBlockDataAction = null;
            BallDataUtill.loadAllBallAction = null;
            EndlessDataUtill.loadAllEndlessAction = null;
            LevelSheetUtil.loadAllLevelAction = null;
            StageDataUtill.loadAllStageAction = null;
        }
        // Each check reads one cell as its parser typed it; for example, group 2 becomes an int,
        // while id 101 stays a string.
        Assert.Equal("101", blocks[0].id);
        Assert.Equal("Sky", balls[1].name);
        Assert.Equal("base", endless[0].bo1_id);
        Assert.Equal(2, levels[0].group);
        Assert.Equal("needle", stages[0].ob6_id);
    }

    [Fact]
    public void ReplyWithoutListenerIsDropped()
    {
        BallDataUtill.loadAllBallAction = null;
        // With no action set, the reply must still clear isLoading without throwing, as Load
        // asserts.
        Load("Ball", "index,name\n1,Red", BallDataUtill.LoadedAndParseData, BallDataUtill.LoadAllBall, () => BallDataUtill.isLoading);
    }
}
