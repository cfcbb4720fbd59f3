/*
 * Pairs an item with its index; the index is -1 unless a constructor sets it.
 */
using System;

[Serializable]
public class TovarData {
	public TovarData() {
		TovarIndex = -1;
	}

	public TovarData(Tovar tovar)
		: this() {
		Tovar = tovar;
	}

	public TovarData(Tovar tovar, Int32 tovarIndex)
		: this(tovar) {
		TovarIndex = tovarIndex;
	}

	public Tovar Tovar {
		get;
		set;
	}

	public Int32 TovarIndex {
		get;
		set;
	}
}
