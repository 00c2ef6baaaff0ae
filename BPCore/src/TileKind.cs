/// <summary>
/// Tile kinds in numbered ranges: 0 to 17 for none, normal and the first specials and objects, 20
/// to 23, 30 to 47 for makers and board pieces, 97 to 99 ending at EDITOR_LIMIT, 100 to 107 for
/// further specials, then 200 and 300; the gaps between ranges name no member.
/// </summary>
public enum TileKind
{
	none = 0,
	normal = 1,
	normal_colorchanger,
	normal_timebomb = 3,
	special_horizontal,
	special_vertical,
	etc_missile,
	special_bomb,
	special_colorcube,
	NormalLightObject,
	MultilayeredHeavyObject,
	Ice,
	MagicBox,
	DurableLightObject,
	DropObject,
	MergeObject,
	ColorLightObject,
	MultilayeredLightObject,
	UpperlayerWrap = 20,
	Fence,
	BigMultilayeredObject,
	obstacle_testboss = 23,
	ObjectMaker = 30,
	IceMaker,
	BalloonMaker,
	WrapMaker,
	UnderlayerBoard,
	UnderlayerObject,
	ConveyorBelt,
	Blank,
	Lever,
	Switch,
	UnderlayerItemMaker,
	ItemMaker,
	obstacle_locationChanger,
	normal_locationChanger,
	BlockMaker,
	SinglelayeredHeavyObject,
	ConveyorBeltPortal,
	UnderlayerHoney,
	etc_allnormals = 97,
	etc_allrandom,
	EDITOR_LIMIT,
	special_cross = 100,
	special_x,
	special_supercube,
	special_missilecube,
	special_bombcube,
	special_superbomb,
	special_bombmissile,
	etc_randomSpecial,
	etc_highlight = 200,
	etc_portal = 300
}
