/// <summary>
/// A pooled label of a critical tap's money: the same as a normal tap's label (MoneyNormalTap),
/// kept in its own pool by TapController.
/// </summary>
public class MoneyPopUpScript : MoneyNormalTap
{
}
