/// <summary>
/// Promotion kinds; EMPTY is 0, the default of an unset field.
/// </summary>
public enum PromotionType
{
    EMPTY, FIRST, DAILY, LEVEL, BANK
}
