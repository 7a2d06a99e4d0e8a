using UnityEngine;

/// <summary>
/// Values count up from 0 in this order, so SCENE_UNKNOWN is the default, and inserting or
/// reordering shifts every later number wherever these are stored as integers.
/// </summary>
public enum ID_TYPE
{
    SCENE_UNKNOWN,
    SCENE_INIT,
    SCENE_LOGO,
    SCENE_TITLE,
    SCENE_GAME,
    SCENE_SAVE,
    SCENE_LOAD,
    SCENE_CONFIG,
    SCENE_DETECTIVE,
    SCENE_MAP,
    SCENE_QUIT,
    SCENE_ENDING,
    SCENE_SELEPISODE,
    SCENE_OP,
    SCENE_INTERMISSION,
    SCENE_LOADING,
    SCENE_SHOP,
    SCENE_STAFFROLL,
    SCENE_CHTITLE,
    SCENE_ENDINGCOL,
    SCENE_CGCOL,
    SCENE_BGMCOL,
    SCENE_SOUNDCOL,
}

/// <summary>
/// シーンの構成要素すべてのインターフェース
/// シーンの基本部分（遷移、構築等）
/// </summary>
public interface IScene
{
    /// <summary>
    /// シーンを構築
    /// </summary>
    /// <returns>成功すればTrue</returns>
    bool BuildScene();

    /// <summary>
    /// シーンを終了
    /// </summary>
    void End();

    /// <summary>
    /// シーンを解放
    /// </summary>
    void Release();

    /// <summary>
    /// ゲームオブジェクト（中に実体がいるかもしれない）
    /// </summary>
    /// <returns>ゲームオブジェクトを返す</returns>
    GameObject GetObject();

    /// <summary>
    /// タグを返す
    /// </summary>
    /// <returns>タグ</returns>
    ID_TYPE GetID();
}
