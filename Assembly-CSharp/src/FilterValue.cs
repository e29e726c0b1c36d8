/*
 * Holds ten on/off switches: four card tiers, four player roles and two format flags. Constructors
 * and the two preset factories build combinations, and the == and != operators compare them.
 */
using UnityEngine;

public struct FilterValue {

	public bool sliverCards;
	public bool goldCards;
	public bool platinumCards;
	public bool bronzeCards;
	public bool batsmenCards;
	public bool bowlerCards;
	public bool wicketKeeperCard;
	public bool allRounderCard;
	public bool ipl;
	public bool odiCards;

    public FilterValue(bool sliver, bool gold, bool platinum,bool bronzeCards, bool batsmen, bool bowlers, bool wicketKeeper, bool allRounder, bool ipl, bool odi)
    {
        this.sliverCards = sliver;
        this.goldCards = gold;
        this.platinumCards = platinum;
        this.bronzeCards = bronzeCards;
        this.batsmenCards = batsmen;
        this.bowlerCards = bowlers;
        this.wicketKeeperCard = wicketKeeper;
        this.allRounderCard = allRounder;
        this.ipl = ipl;
        this.odiCards = odi;
    }

    /// <summary>
    /// The ipl and odiCards flags are set opposite to each other here. For example,
    /// FilterValue(true) has every flag set except odiCards, which makes it equal to
    /// GetFilterValueForIPL(). FilterValue(false) has only odiCards set.
    /// </summary>
    public FilterValue(bool defaultValue)
    {
        this.sliverCards = defaultValue;
        this.goldCards = defaultValue;
        this.platinumCards = defaultValue;
        this.batsmenCards = defaultValue;
        this.bowlerCards = defaultValue;
        this.wicketKeeperCard = defaultValue;
        this.allRounderCard = defaultValue;
        this.ipl = defaultValue;
        this.odiCards = !defaultValue;
        bronzeCards = defaultValue;
    }

    public static FilterValue GetFilterValueForIPL() {
		// The parameterless struct constructor starts every flag at false. Each field is then
		// assigned explicitly, so the result does not depend on those defaults.
		FilterValue filterValue = new FilterValue();
		filterValue.sliverCards = true;
		filterValue.goldCards = true;
		filterValue.platinumCards = true;
		filterValue.bronzeCards = true;
		filterValue.batsmenCards = true;
		filterValue.bowlerCards = true;
		filterValue.wicketKeeperCard = true;
		filterValue.allRounderCard = true;
		filterValue.ipl = true;
		filterValue.odiCards = false;
		return filterValue;
	}

	/// <summary>
	/// This preset matches the IPL one except that ipl and odiCards are swapped, so the two presets
	/// compare as not equal.
	/// </summary>
	public static FilterValue GetFilterValueForODI()	{
		FilterValue filterValue = new FilterValue();
		filterValue.sliverCards = true;
		filterValue.goldCards = true;
		filterValue.platinumCards = true;
		filterValue.bronzeCards = true;
		filterValue.batsmenCards = true;
		filterValue.bowlerCards = true;
		filterValue.wicketKeeperCard = true;
		filterValue.allRounderCard = true;
		filterValue.ipl = false;
		filterValue.odiCards = true;
		return filterValue;
	}

	// for two filter are they same
	public static bool operator ==(FilterValue lhs, FilterValue rhs)
	{
		// The two values are equal only when all ten flags match. A difference in any single flag
		// makes the result false.
		return lhs.ipl == rhs.ipl
			                 && lhs.odiCards == rhs.odiCards
			                 && lhs.platinumCards == rhs.platinumCards
			                 && lhs.sliverCards == rhs.sliverCards
			                 && lhs.wicketKeeperCard == rhs.wicketKeeperCard
			                 && lhs.goldCards == rhs.goldCards
			                 && lhs.bronzeCards == rhs.bronzeCards
			                 && lhs.bowlerCards == rhs.bowlerCards
			                 && lhs.batsmenCards == rhs.batsmenCards
			                 && lhs.allRounderCard == rhs.allRounderCard;
	}

	/// <summary>
	/// This is defined as the exact negation of ==, so the two operators always agree.
	/// </summary>
	public static bool operator !=(FilterValue lhs, FilterValue rhs)
	{
		return !(lhs == rhs);
	}
		



}
