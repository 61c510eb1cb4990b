/// <summary>
/// Groups constant float durations for world-map sequences: camera moves, stage-clear and unlock
/// effects, moving the location icon to the next stage, waiting before the next stage screen, and
/// switching to the next world.
/// </summary>
public static class World_Define
{
    public const float cameraMoveTime = 0.5f;             // カメラを移動させる時間
    public const float stageClearEffectTime = 0.75f;      // ステージクリア演出を開始させる時間
    public const float stageUnlockedEffectTime = 0.2f;    // スッテージアンロック演出を開始させる時間
    public const float iconMoveNextStageTime = 0.3f;      // 現在地アイコンを次のステージに移動させる時間
    public const float waitForNextStageInfoTime = 0.25f;  // 現在地アイコンを縮小させてから次のステージ画面を開くまでの待機時間
    public const float nextWorldMoveTime = 0.75f;         // 次のワールドに切り替える時間
    public const float vehicleMoveWaitTime = 0.25f;       // 乗り物の移動秒数
    public const float movingNextCheckPointTime = 0.5f;   // 次のチェックポイメントに移動
}
