/// <summary>
/// Named animation identifiers passed through KeyStroke callbacks; member order fixes their integer
/// values.
/// </summary>
public enum Animations {
	jab,
	roundhouse,
	haymaker,
	idleReadyBoxingStance,
	idleBlocking,
	idleStunnedWoozy,
	jabToBody,
	straightArm,
	upperCutRight,
	upperCutLeft,
	twoFistPowerPunch,
	bindPose,
	backHand,
	haymakerCrossPunch,
	bothArmsBlock,
	dodgeLeft,
	dodgeRight,
	duckBack,
}
