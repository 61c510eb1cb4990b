/// <summary>
/// タップで端末のキーボードを開く入力欄（Keyboard と同じ動き）
/// </summary>
public class EX2D_TextField : Keyboard
{
}
