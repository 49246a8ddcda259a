// Stand-in for tk2dSprite (2D Toolkit): the plain sprite component; everything it keeps is in
// tk2dBaseSprite.

public class tk2dSprite : tk2dBaseSprite
{
}
