/// <summary>
/// Lets a fragment be told that it has just become visible.
/// </summary>
interface IFragmentVisible
{
    void BecameVisible();
}
