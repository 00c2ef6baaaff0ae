/// <summary>
/// Goal kinds of the goal sprites. Each takes the number of the TileKind it counts, so
/// ClearCondition keys made from either agree; Jewel and Color_Layered are the same kind without
/// and with a color.
/// </summary>
public enum ClearTileType
{
	Color = (int)TileKind.normal,
	Color_Changer = (int)TileKind.normal_colorchanger,
	Timebomb = (int)TileKind.normal_timebomb,
	Missile = (int)TileKind.special_horizontal,
	Bomb = (int)TileKind.special_bomb,
	Orb = (int)TileKind.special_colorcube,
	Stat = (int)TileKind.NormalLightObject,
	Jewel = (int)TileKind.MultilayeredHeavyObject,
	Color_Layered = (int)TileKind.MultilayeredHeavyObject,
	Ice = (int)TileKind.Ice,
	Box = (int)TileKind.MagicBox,
	Durability = (int)TileKind.DurableLightObject,
	Color_Drop = (int)TileKind.DropObject,
	Combine = (int)TileKind.MergeObject,
	Color_Light = (int)TileKind.ColorLightObject,
	Multi_Light = (int)TileKind.MultilayeredLightObject,
	Jewel_Wrapping = (int)TileKind.UpperlayerWrap,
	Fence = (int)TileKind.Fence,
	Multi_Big = (int)TileKind.BigMultilayeredObject,
	Object_Maker_Target = (int)TileKind.ObjectMaker,
	Under_Board = (int)TileKind.UnderlayerBoard,
	Under_Item = (int)TileKind.UnderlayerObject,
	Location_Changer = (int)TileKind.obstacle_locationChanger,
	ColorLocation_Changer = (int)TileKind.normal_locationChanger,
	Single_Layered = (int)TileKind.SinglelayeredHeavyObject,
	Spread = (int)TileKind.UnderlayerHoney,
}
