/*
 * Holds one bowling figure as runs conceded and wickets taken. It prints as wickets/runs and
 * compares both fields for equality.
 */
using System;

[Serializable]
public struct BestBowling {
    public int runs;
    public int wickets;

    public BestBowling (int runs, int wickets) {
        this.runs = runs;
        this.wickets = wickets;
    }

    public override string ToString () {
        // For 3 wickets and 25 runs this yields "3/25".
        return wickets + "/" + runs;
    }

    public static bool operator == (BestBowling l, BestBowling r) {
        return l.runs == r.runs && l.wickets == r.wickets;
    }

    public static bool operator != (BestBowling l, BestBowling r) {
        return !(l == r);
    }
}
