using System.Collections.Generic;

/// <summary>
/// Toy-card drop rates from the server's parameters: "ToyCardRate" = "nNumTop_nRation,..." (rows ascending by
/// nNumTop, rates per 100000). Null when the server sent none; cards then never drop.
/// </summary>
public static class DataController
{
    public static List<PickUpToyCardRateVO> VecToycardRateVO
    {
        get
        {
            string value;
            if (!ServerData.Dynamicparams.TryGetValue("ToyCardRate", out value))
                return null;
            List<PickUpToyCardRateVO> rows = new List<PickUpToyCardRateVO>();
            foreach (string row in value.Split(','))
            {
                string[] fields = row.Split('_');
                PickUpToyCardRateVO vo = new PickUpToyCardRateVO();
                vo.nNumTop = int.Parse(fields[0]);
                vo.nRation = int.Parse(fields[1]);
                rows.Add(vo);
            }
            return rows;
        }
    }
}
