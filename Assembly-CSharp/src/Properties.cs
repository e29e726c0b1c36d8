/*
 * Wraps card statistics so two cards can be compared stat by stat; CompareTo is positive when this
 * card's value is the better one. Most stats rank the higher number first, while bowling average
 * and economy rank the lower number first and put 0 below any nonzero value.
 */
using UnityEngine;

public abstract class CardProperty<T> {
	public abstract T value { get; set; }
	public abstract int CompareTo(CardProperty<T> obj);
}

public abstract class IntegerProperty : CardProperty<int> {

	public override int value { get; set; }

	public override int CompareTo(CardProperty<int> obj) {
		return value.CompareTo(obj.value);
	}
}

public abstract class FloatProperty : CardProperty<float> {

	public override float value { get; set; }

	public override int CompareTo(CardProperty<float> obj) {
		return value.CompareTo(obj.value);
	}
}

public class AverageProperty : FloatProperty {

}

public class StrikeRateProperty : FloatProperty {

}

public class BowlingAverageProperty : FloatProperty {
	/// <summary>
	/// For example, 25 against 30 gives 30.CompareTo(25) = 1, so 25 wins; 0 against 20 gives -1;
	/// two zeros tie.
	/// </summary>
	public override int CompareTo(CardProperty<float> obj) {
		if (value == 0f && obj.value == 0f) {
			return 0;
		} else if (value == 0f) {
			return -1;
		} else if (obj.value == 0f) {
			return 1;
		} else {
			return obj.value.CompareTo(value);
		}
	}
}

public class EconomyProperty : FloatProperty {
	/// <summary>
	/// Same ordering as bowling average: the lower nonzero economy wins, and 0 loses to any nonzero
	/// value.
	/// </summary>
	public override int CompareTo(CardProperty<float> obj) {
		if (value == 0f && obj.value == 0f) {
			return 0;
		} else if (value == 0f) {
			return -1;
		} else if (obj.value == 0f) {
			return 1;
		} else {
			return obj.value.CompareTo(value);
		}
	}
}

public class MatchsProperty : IntegerProperty {

}

public class InningsProperty : IntegerProperty {

}

public class RunsProperty : IntegerProperty {

}

public class HighScoreProperty : IntegerProperty {

}

public class WicketsProperty : IntegerProperty {

}

public class Total100sProperty : IntegerProperty {

}

public class Total50sProperty : IntegerProperty {

}

public class BestBowlingProperty : CardProperty<BestBowling> {

	public override BestBowling value { get; set; }

	/// <summary>
	/// More wickets wins. With equal nonzero wickets fewer runs wins, so 3/20 against 3/25 returns
	/// 1. With both at 0 wickets, more runs wins.
	/// </summary>
	public override int CompareTo(CardProperty<BestBowling> obj) {
		if (this.value.wickets > obj.value.wickets) {
			return 1;
		} else if (this.value.wickets < obj.value.wickets) {
			return -1;
		} else {
			if (this.value.wickets != 0) {
				if (this.value.runs > obj.value.runs)
					return -1;
				else if (this.value.runs < obj.value.runs)
					return 1;
				else
					return 0;
			} else {
				if (this.value.runs > obj.value.runs)
					return 1;
				else if (this.value.runs < obj.value.runs)
					return -1;
				else
					return 0;
			}
		}
	}
}
