/// <summary>블럭 종류</summary>
public enum BlockType
{
	None							=	0,		// 없음
	Even							=	1,		// 짝수
	Odd								=	2,		// 홀수
	Equip							=	3,		// 장착시킬 수 있는 장비
	Equip_Complete					=	4,		// 장비 장착 완료
	/// <summary>
	/// Socket values start at 900000, well apart from the block values 0 to 4.
	/// </summary>
	Socket							=	900000,	// 소켓 테

	SocketBg						=	900001, // 소켓 배경
}
