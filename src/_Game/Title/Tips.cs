/// <summary>
/// ロード中に表示するヒント（タイトルで非表示にする）
/// </summary>
public class Tips : Singleton<Tips>
{
}
