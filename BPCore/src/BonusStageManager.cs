/*
 * Holds the bonus stage definitions, which are read from a protobuf-serialized TextAsset, and lets
 * callers look them up by stage number. Initialize takes the asset from the inspector field or,
 * when that is empty, from the asset bundle. It then passes the asset to LoadData, which wraps
 * each deserialized record in a StageSpec and initializes it. When a StageEditorManager instance
 * exists, loading is skipped, and the list can be filled through SetStageSpecs instead.
 */
using ProtoBufClientData;

using System.Collections.Generic;
using System.IO;

using UnityEngine;

using ProtoBuf;

using PelbeLor.Library;


public class BonusStageManager : TMonoSingleton<BonusStageManager>
{
    public TextAsset m_stageDataTextAsset;

    private List<StageSpec> m_bonusStageSpecs = new List<StageSpec>( ); // 보너스 스테이지

    public List<StageSpec> BonusStageSpecs
    {
        get
        {
            return m_bonusStageSpecs;
        }
    }

    public int MapMaxIndex
    {
        get
        {
            // Counts the stage map packs in LogicDataManager, not the bonus specs held here.
            return LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.Count;
        }
    }

    #region InitLoad
    public void SaveData( )
    {
        return;
    }

    /// <summary>
    /// Entries are appended to the current list, so a second load adds its stages after any already
    /// present. The method always returns true, and a deserialization failure surfaces as an
    /// exception.
    /// </summary>
    public bool LoadData( TextAsset textAsset )
    {
        // Load from pb
        using ( MemoryStream ms = new MemoryStream( textAsset.bytes ) )
        {
            var pbClientData = new ProtoBufClientData_Compiler( );
            List<ProtoBufClientData.StageSpec> spec = ( List<ProtoBufClientData.StageSpec> ) pbClientData.Deserialize( ms, null, typeof( List<ProtoBufClientData.StageSpec> ) );

            foreach ( ProtoBufClientData.StageSpec data in spec )
            {
                var stageData = new StageSpec( data );
                stageData.Initialize( );
                m_bonusStageSpecs.Add( stageData );
            }
        }

        return true;
    }

    #endregion
    /// <summary>
    /// 로컬 스테이지 데이터 가져오기
    /// </summary>
    /// <param name="stageNum"></param>
    /// <returns></returns>
    public StageSpec GetStageSpec( int stageNum )
    {
        // Returns the first spec with a matching Number, or null after a warning is logged.
        StageSpec result = m_bonusStageSpecs.Find( spec => spec.Number == stageNum );

        if ( result == null )
        {
            Logger.LogWarning( "stage Num : " + stageNum + " doesn't exists!", "#000000" );
        }

        return result;
    }

    public override void Initialize( )
    {
        StageEditorManager editor = StageEditorManager.Instance;

        // When the stage editor is present, nothing is loaded here.
        if ( editor != null ) return;

        if ( m_stageDataTextAsset == null )
            m_stageDataTextAsset = AssetBundleDownLoader.Instance.GetAsset<TextAsset>( "stagedata", "BonusStageData" );

        LoadData( m_stageDataTextAsset );
    }

    public override void Destroy( )
    {
    }



    public void SetStageSpecs( List<StageSpec> specs )
    {
        // The caller's list object is stored directly, so later changes the caller makes to it are
        // visible here.
        m_bonusStageSpecs = specs;
    }
}
