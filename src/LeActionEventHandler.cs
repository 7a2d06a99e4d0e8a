/// <summary>
/// スクリプトのイベントを受け取り、シーン等に送るインターフェース
/// </summary>
public interface LeActionEventHandler
{
    /// <summary>
    /// 待機して再開したときに発行される
    /// </summary>
    void OnClickDelayEvent();

    /// <summary>
    /// 指定秒数のタイマーが動作するときに発行される
    /// </summary>
    /// <param name="time"></param>
    /// <param name="timerCall"></param>
    void OnTimer(int time, LeActionTimer.TimerCall timerCall);

    /// <summary>
    /// @draw（start）タグを読み込んだ時発行される
    /// </summary>
    /// <param name="name"></param>
    void OnDrawStartEvent(string name);

    /// <summary>
    /// @draw（change）タグを読み込んだ時発行される
    /// </summary>
    /// <param name="name"></param>
    void OnDrawChangeEvent(string name);

    /// <summary>
    /// @draw（end）タグを読み込んだ時発行される
    /// </summary>
    /// <param name="name"></param>
    void OnDrawEndEvent(string name);

    /// <summary>
    /// 立ち絵側のキャラ切り替わり
    /// </summary>
    /// <param name="targetName"></param>
    void OnSpeechTargetChangeEvent(string targetName);

    /// <summary>
    /// 立ち絵側のフォーカス切り替わり
    /// </summary>
    void OnFocusChangeEvent();

    /// <summary>
    /// 割り込みボタンが有効になるときに発行される
    /// </summary>
    /// <param name="interruptHandler">割り込みハンドラ</param>
    /// <param name="hasNext">割り込み中ならT</param>
    /// <param name="hasPrev">割り込み可能ならT</param>
    void OnInterruptPhaseStart(LeActionInterrupt.InterruptHandler interruptHandler, LeActionInterrupt.NextAction nextAction, LeActionInterrupt.PrevAction prevAction, bool hasNext, bool hasPrev);

    /// <summary>
    /// 割り込みボタンが無効になるときに発行される
    /// </summary>
    void OnInterruptPhaseEnd();

    /// <summary>
    /// ブロック末尾に出る数字の【1/1】のようなやつ 
    /// </summary>
    /// <param name="line"></param>
    void OnLineEvent(string line);

    /// <summary>
    /// ブロック先頭に出る数字 
    /// </summary>
    /// <param name="line"></param>
    void OnNewLineEvent(string line);

    /// <summary>
    /// テキストウインドウ消去イベント 
    /// </summary>
    void OnWindowClearEvent();

    /// <summary>
    /// テキストウインドウ表示イベント→WindowClearのとき発行
    /// </summary>
    /// <param name="name"></param>
    void OnShowTextWindowEvent(string name);

    /// <summary>
    /// テキストウインドウ非表示イベント→WindowClearのとき発行
    /// </summary>
    /// <param name="name"></param>
    void OnHideTextWindowEvent(string name);

    /// <summary>
    /// テキスト表示切り替えイベント 
    /// </summary>
    void OnTextVisibilityEvent(bool toggle);

    /// <summary>
    /// 推理チャット表示切り替えイベント 
    /// </summary>
    void OnCommunicationEvent(bool toggle);

    /// <summary>
    /// バックログのOn/Off
    /// </summary>
    /// <param name="toggle"></param>
    void OnBackLogOptionEvent(bool toggle);

    /// <summary>
    /// 推理メモのOn/Off
    /// </summary>
    /// <param name="toggle"></param>
    void OnDetectiveNoteToggleEvent(bool toggle);

    /// <summary>
    /// BGMイベント
    /// </summary>
    /// <param name="name"></param>
    void OnBGMPlayEvent(string name);

    /// <summary>
    /// 効果音イベント
    /// </summary>
    /// <param name="name"></param>
    void OnSoundPlayEvent(string name);

    /// <summary>
    /// BGMを一時停止するイベント
    /// </summary>
    /// <param name="name"></param>
    void OnBGMPauseEvent(string name);

    /// <summary>
    /// 効果音を一時停止するイベント
    /// </summary>
    /// <param name="name"></param>
    void OnSoundPauseEvent(string name);

    /// <summary>
    /// BGMを停止するイベント
    /// </summary>
    /// <param name="name"></param>
    void OnBGMStopEvent(string name);

    /// <summary>
    /// 効果音を停止するイベント
    /// </summary>
    /// <param name="name"></param>
    void OnSoundStopEvent(string name);

    /// <summary>
    /// 選択肢が表示されるときに発行される
    /// </summary>
    /// <param name="textList">選択肢テキストの配列</param>
    void OnSelectEvent(string[] textList, LeActionSelect.SelectHandler selectHandler);

    /// <summary>
    /// 指定秒数のディレイイベント
    /// </summary>
    /// <param name="delay">ディレイ秒数</param>
    void OnDelayEvent(int delay);

    /// <summary>
    /// 回転のアニメーション
    /// </summary>
    /// <param name="name">指定オブジェクト</param>
    /// <param name="duration">アニメーション時間</param>
    void OnRotateAnimationEvent(string name, int duration);

    /// <summary>
    /// 立ち絵レイヤの移動アニメ
    /// </summary>
    void OnLayerTranslateAnimationEvent(string name, int duration, Interpolator.TimeInterpolator interpolator);

    /// <summary>
    /// 平行移動のアニメーション
    /// </summary>
    void OnTranslateAnimationEvent(string name, int duration, Interpolator.TimeInterpolator interpolator);

    /// <summary>
    /// 拡大率変更のアニメーション
    /// </summary>
    void OnScaleAnimationEvent(string name, int duration);

    /// <summary>
    /// 入力イベント→文字列入力
    /// </summary>
    /// <param name="stringHandler"></param>
    void OnInputStringEvent(LeActionInputString.InputStringHandler stringHandler);

    /// <summary>
    /// 入力イベント→推理入力
    /// </summary>
    void OnSuggestEvent(LeActionSuggest.SuggestHandler suggestHandler, string question, bool canSkip, string[] ignorePersonList);

    /// <summary>
    /// 入力イベント→指摘入力
    /// </summary>
    void OnPointOutEvent(LeActionPointOut.PointOutHandler pointOutHandler, string pointOutQuestion, string[] ignorePersonList);

    /// <summary>
    /// 外見設定の変更イベント
    /// </summary>
    void OnFontSettingChangeEvent();

    /// <summary>
    /// マルチアクションイベント
    /// </summary>
    void OnMultiActionEvent(bool onOff);

    /// <summary>
    /// プログレスアクション
    /// </summary>
    /// <param name="onOff"></param>
    void OnProgressActionEvent(bool onOff);

    /// <summary>
    /// エンディングイベント
    /// </summary>
    /// <param name="index"></param>
    void OnEndingEvent(int index);

    /// <summary>
    /// params lets callers pass any number of layer names, including none.
    /// </summary>
    void OnLayerClearEvent(int duration, params string[] layerNameList);

    /// <summary>
    /// The Renewal events pass a name with an int; this interface gives no fixed meaning for v.
    /// </summary>
    void OnCaseRenewalEvent(string caseName, int v);

    void OnClueRenewalEvent(string clueName, int v);

    void OnPersonRenewalEvent(string personName, int v);

    void OnStageRenewalEvent(string stageName, int v);

    /// <summary>
    /// Unlike the other Renewal events, this carries only a name and no value.
    /// </summary>
    void OnTestifyRenewalEvent(string testifyName);

    void OnAreaRenewalEvent(string areaName, int v);

    /// <summary>
    /// Plain string channel for messages that have no dedicated event.
    /// </summary>
    void SendMessage(string msg);

    /// <summary>
    /// Camera move to x and y over duration, eased by the given interpolator.
    /// </summary>
    void OnCameraMoveEvent(float x, float y, int duration, Interpolator.TimeInterpolator interpolator);

    /// <summary>
    /// Camera scale with separate x and y factors; unlike move, it takes no interpolator.
    /// </summary>
    void OnCameraScaleEvent(float x, float y, int duration);

    /// <summary>
    /// Single rotation value over duration, with no easing parameter.
    /// </summary>
    void OnCameraRotateEvent(float rotate, int duration);

    /// <summary>
    /// Detective point events are keyed by name; Setting, Change and Show are separate calls.
    /// </summary>
    void OnDetectivePointSettingEvent(string name);

    void OnDetectivePointChangeEvent(string name);

    /// <summary>
    /// shown carries visibility, so one event covers both show and hide.
    /// </summary>
    void OnDetectivePointShowEvent(string name, bool shown);
}
