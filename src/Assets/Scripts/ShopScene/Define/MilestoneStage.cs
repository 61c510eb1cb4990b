// MilestoneStageのタイプ
public enum MilestoneStage {
	// Stage情報画面を表示
    StageInfo = 0,
	// Stageクリア報酬画面を表示
    StageClear = 1,
};
