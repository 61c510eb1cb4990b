namespace Tutorial
{
    // チュートリアルのステップ。0スタート。
    public enum TutorialStep
    {
        Start,              // 初めて
        PlayFirstStage,     // 初期ステージを遊んでいる
        ClearFirstStage,    // 初期ステージクリア済み
        FirstWorldMap,      // ワールドマップ初期表示

        PlaySecondStage,     // 2ステージ目を遊んでいる
        ClearSecondStage,    // 2ステージ目クリア済み
        SecondWorldMap,

        PlayThirdStage,     // 3ステージ目
        PlayMovie,          // ムービーを再生している
        OnTitle,            // タイトル初回表示

        CreateUserData,     // ユーザーデータの作成中
        ItemDispComic,      // アイテム説明漫画の表示
        TutorialEnd,
    }
}
