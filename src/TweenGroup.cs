/// <summary>
/// A named group of tweens, played together by a TweenControllerUI in manual mode.
/// </summary>
[System.Serializable]
public class TweenGroup
{
    public string name;
    public TweenUI[] tweens;
}
