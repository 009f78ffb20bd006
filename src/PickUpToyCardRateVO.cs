/*
 * Holds a purchase count and a rate, and the copy constructor duplicates both fields.
 */
using UnityEngine;

public class PickUpToyCardRateVO {
	public PickUpToyCardRateVO(){	
	}
	
	public PickUpToyCardRateVO(PickUpToyCardRateVO vo)
	{
		nNumTop = vo.nNumTop;
		nRation = vo.nRation;
	}
	
	public int nNumTop;//购买次数
	public int nRation;//概率
}
