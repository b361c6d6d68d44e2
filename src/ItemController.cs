/// <summary>
/// Groups the kinds of item that an ItemData can be.
/// </summary>
public static class ItemController
{
    public enum TypeItem { Bullet, Shoe, Feather, Magnet }
}
