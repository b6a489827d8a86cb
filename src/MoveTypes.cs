/// <summary>
/// Move identifiers covering strikes, blocks, dodges, shuffles and a taunt; member order sets their
/// integer values.
/// </summary>
public enum MoveTypes {
	JabLeft,
	JabRight,
	JabBodyLeft,
	JabBodyRight,
	UpperCutLeft,
	UpperCutRight,
	HayMakerLeft,
	HayMakerRight,
	SpecialMove,
	BlockLeft,
	BlockRight,
	DoubleFist,
	BlockDouble,
	BackHandLeft,
	BackHandRight,
	DodgeLeft,
	DodgeRight,
	DodgeBack,
	ShuffleForward,
	ShuffleBackward,
	Taunt,
}
