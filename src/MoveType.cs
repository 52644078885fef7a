/// <summary>외부에서 블럭의 이동을 선택할 때 사용</summary>
public enum MoveType
{
	/// <summary>
	/// Fall and Drop stop at the same cell and differ only in speed.
	/// </summary>
	Fall			=	0,	// 빈 칸에 도달할 때까지 떨어짐
	Drop			=	1,	// 빈 칸에 도달할 때까지만 빠르게 떨어짐
	Harden			=	2,	// 바닥에 도달할 때까지만 한 칸씩 하강
}
