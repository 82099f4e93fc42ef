/// <summary>
/// Stars won in the rush stages (three at most on each) and the stars each stage needs.
/// </summary>
public class StarCalc
{
    public static int GetAllStarNum()
    {
        int sum = 0;
        foreach (int star in SaveData.Instance.rush.stars)
        {
            sum += star;
        }
        return sum;
    }

    public static int GetNeedStar(int stage)
    {
        return int.Parse(BaseParam.Instance.GetString("NEED_STAR_" + stage));
    }
}
