/// <summary>
/// Effects that EffectManager.PlayEffect can show.
/// </summary>
public enum EffectEnum
{
	Parry,
	ParryPerfect,
	ParryDamage,
	Hit,
	SmalHit,
	HitRight,
	HitLeft,
	SliceParry,
	SliceEndWrath,
	Slice,
	SliceBig,
	DemonRoar,
	AngelSlideLeft,
	DemonTakeOff,
	DemonLand,
	BlockerSpecialHit,
	BlockerMagicSpecialHit,
	BlockerMagicSpecialCharge
}
