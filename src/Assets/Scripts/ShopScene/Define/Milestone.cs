// Milestoneのタイプ
public enum Milestone {
	// 起動時
    Boot = 0,
	// ワールド選択画面
    World = 1,
	// アンロック画面をひらいた時
    UnlockOpen = 2,
	// アンロックを完了した時
    Unlocked = 3,
};
