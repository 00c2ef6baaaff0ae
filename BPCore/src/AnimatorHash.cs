/*
 * Holds Animator parameter and state name hashes, each computed once by Animator.StringToHash when
 * the static class is first used. Callers pass these ints to Animator calls such as SetBool or
 * SetTrigger instead of strings.
 */
using UnityEngine;

// Animator파라미터가 string으로 정의되 있을 경우 비교연산시 String비교를 하기때문에 성능에 안좋다.
// 로그인 화면에 Title에 Fade-In연출은 애니메이션으로 처리하였는데,
// string으로 비교한 Animator.SetBool() 함수가 약 100마이크로세컨드 정도 걸림.
// CPU가 60함수 60Hz면 여유시간은 약 16670micro sec.엄청난 시간차이는 아니지만
// 네이밍과 형식들을 파악하여 기존의 Animator을 건들지 않는 방향으로 하고 따로 HashCode로 담아 놓는 해시를 만들어준다.
// int hash = Animator.StringToHash("parameter"); 으로 캐싱해서 사용하자.

public static class AnimatorHash
{
	/// <summary>
	/// Each hash comes from the exact text, case included. If a parameter is renamed in an Animator
	/// Controller, the string here must change with it, or calls using this field no longer reach
	/// that parameter.
	/// </summary>
	public static readonly int Show					= Animator.StringToHash("Show");
	public static readonly int CantSelect			= Animator.StringToHash("CantSelect");

	public static readonly int Hint					= Animator.StringToHash("Hint");

	public static readonly int Idle					= Animator.StringToHash("Idle");
	public static readonly int FirstState			= Animator.StringToHash("FirstState");
	/// <summary>
	/// Count is the hash of the text "Count" like every other field here, not a number of entries
	/// in this class.
	/// </summary>
	public static readonly int Count				= Animator.StringToHash("Count");
	public static readonly int Pressed				= Animator.StringToHash("Pressed");
	public static readonly int IdleColor			= Animator.StringToHash("IdleColor");

	public static readonly int PortalTiyong			= Animator.StringToHash("PortalTiyong");
	public static readonly int IntoPortal			= Animator.StringToHash("IntoPortal");
	public static readonly int OutFromPortal		= Animator.StringToHash("OutFromPortal");
	public static readonly int Flying				= Animator.StringToHash("Flying");

	/// <summary>
	/// Destroy here is only a parameter hash and has nothing to do with UnityEngine.Object.Destroy.
	/// </summary>
	public static readonly int Destroy				= Animator.StringToHash("Destroy");

	/// <summary>
	/// Lowercase text as written; it is hashed apart from PortalTiyong and must match the
	/// controller's parameter exactly.
	/// </summary>
	public static readonly int tiyong				= Animator.StringToHash("tiyong");
	public static readonly int Action				= Animator.StringToHash("Action");
	public static readonly int Action2				= Animator.StringToHash("Action2");
	public static readonly int Tilt					= Animator.StringToHash("Tilt");

	public static readonly int Walk					= Animator.StringToHash("Walk");
	public static readonly int Hello				= Animator.StringToHash("Hello");
	public static readonly int Cry					= Animator.StringToHash("Cry");
	public static readonly int Happy				= Animator.StringToHash("Happy");
	/// <summary>
	/// The field name drops the underscore, but the hashed text keeps it as Happy_Loop, so that is
	/// the name the controller must use.
	/// </summary>
	public static readonly int HappyLoop			= Animator.StringToHash("Happy_Loop");
	public static readonly int Worry				= Animator.StringToHash("Worry");

	public static readonly int Use					= Animator.StringToHash("Use");
	public static readonly int Clear				= Animator.StringToHash("Clear");

	public static readonly int Heart				= Animator.StringToHash("Heart");
	public static readonly int Like					= Animator.StringToHash("Like");

	public static readonly int MoveToLeft			= Animator.StringToHash("MoveToLeft");
	public static readonly int MoveToRight			= Animator.StringToHash("MoveToRight");
	public static readonly int MoveToUp				= Animator.StringToHash("MoveToUp");
	public static readonly int MoveToDown			= Animator.StringToHash("MoveToDown");	

	public static readonly int Alert				= Animator.StringToHash("Alert");

	public static readonly int Missile				= Animator.StringToHash("Missile");
	public static readonly int Bomb					= Animator.StringToHash("Bomb");
	public static readonly int SuperBomb			= Animator.StringToHash("SuperBomb");
	public static readonly int RainbowHole			= Animator.StringToHash("RainbowHole");
	public static readonly int BombMissile			= Animator.StringToHash("BombMissile");

	public static readonly int Close				= Animator.StringToHash("Close");
	public static readonly int Open					= Animator.StringToHash("Open");

	public static readonly int Enable				= Animator.StringToHash("Enable");
	public static readonly int Disable				= Animator.StringToHash("Disable");
}
