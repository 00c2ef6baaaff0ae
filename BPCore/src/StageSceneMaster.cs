/*
 * Creates the stage map manager, turns on the orientation check and reports completion at once
 * through the callback with true and 1.0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using BPClient.Logic;
using BPProtocol;
using ProtoBuf;

public class StageSceneMaster : MonoBehaviour
{
    private Action<bool, float> RequestDungeonDatataskDone;

    //스테이지 맵 싱글톤 생성 및 초기화
    public void StageSceneInitialze(Action<bool, float> taskDone)
    {
        StageMapManager.Create();
        ScreenManager.Instance.setCheckOrientation(true);
        taskDone(true, 1.0f);
    }
}
