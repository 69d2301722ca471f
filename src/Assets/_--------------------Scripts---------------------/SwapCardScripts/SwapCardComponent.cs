/// <summary>
/// A card that swaps itself with the other card through GridManager after the base play.
/// </summary>
public class SwapCardComponent : CardComponent
{
    public override void PlayCard(CardComponent otherCard)
    {
        base.PlayCard(otherCard);

        GridManager.Swap(this, otherCard);
    }
}
