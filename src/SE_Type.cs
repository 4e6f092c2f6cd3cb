/// <summary>
/// Names for SoundManager's SE slots; the value is the slot number.
/// </summary>
public enum SE_Type
{
    SE_DECIDE = 0,  //決定音（ボタン共通）
}
