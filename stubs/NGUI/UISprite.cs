// Stand-in for NGUI's UISprite (and the 2.x UISlicedSprite kept as its subclass): a widget showing one named sprite of an atlas.
public class UISprite : UIBasicSprite
{
    private string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }
}

public class UISlicedSprite : UISprite
{
}
