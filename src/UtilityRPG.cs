/// <summary>
/// General methods to convert score bonus to XPs or money or other quantities
/// </summary>
public class UtilityRPG
{
    public static int ScoreToXP(int score)
    {
        return (int)(0.01f * score + 0.5f);
    }

    public static float ScoreToStyle(int score)
    {
        return score * 0.00000435f;
    }

    public static int XPtoMoney(int xp)
    {
        return (int)(xp * 0.053f + 0.5f);
    }

    public static int XPtoRespect(int xp)
    {
        return (int)(xp * 0.23f + 0.5f);
    }
}
