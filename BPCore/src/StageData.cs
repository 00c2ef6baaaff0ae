using UnityEngine;

/// <summary>
/// WRONG is 0, so an unset or default value falls on the error pattern. Inserting a member
/// renumbers every member after it.
/// </summary>
public enum BackgroundTileType
{
    // 패턴 지정 오류맵
    WRONG = 0,

    //단일 배경
    TL, TR, BL, BR, L, R, T, B,

    T_L, T_R, L_B, B_R, T_B, L_R,
    T_L_B, L_B_R, T_R_B, L_T_R,
    L_T_R_B,

    //이층 배경
    TL_TR,  TL_R,  TL_B,  TL_BR,  TL_BL,
    TR_L,  TR_BL,  TR_B,  TR_BR,
    BL_T,  BL_R,  BL_BR,
    BR_T,  BR_L,

    //삼층 배경
    TL_BL_BR,
    TL_TR_BL,  TL_TR_BR,
    TR_BL_BR,

    //사층 배경
    TL_TR_BL_BR,

    //다면
    TL_TR_B,  TL_BL_R,  BL_BR_T,  TR_BR_L,
    TL_R_B,  TR_L_B,  BL_T_R,  BR_T_L,

    Fill,

    //없는 배경
    EMPTY,
}
/// <summary>
/// Right is 0, so a default direction points right. Members are implicit, so order defines their
/// numbers.
/// </summary>
public enum ConveyorBeltDirection
{
    Right, // ->
    Left, // <-
    Up, // 상
    Down, // 하
    UR, // ↗
    UL, // ↖
    DR, // ↘
    DL, // ↙
    RU, // 우상
    LU, // 좌상
    RD, // 우하
    LD // 좌하
}
