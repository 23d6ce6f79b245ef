/*
 * Fixed identifier strings for twenty skeletons, grouped by room: room 1 holds skeletons 0 to 5,
 * room 2 holds 6 to 12 and room 3 holds 13 to 19. Numbering carries on across rooms rather than
 * restarting. The values are const, so the compiler copies them into the code that uses them, and
 * a changed value only reaches code that is recompiled.
 */
namespace Seltalio.data
{
	/// <summary>
	/// Sealed and holds only constants, so there is no reason to create an instance.
	/// </summary>
	public sealed class GuardianGUID
	{
		public const string InnerSanctumRoom1_skeleton0 = "e764255f-f077-4720-970d-3f0ae98e7b0f";
		public const string InnerSanctumRoom1_skeleton1 = "132ed6e4-9a6f-405f-a82a-0ed86946aa28";
		public const string InnerSanctumRoom1_skeleton2 = "efff04d7-a394-40b1-af8f-fbe6dd449ba7";
		public const string InnerSanctumRoom1_skeleton3 = "a23b77dd-de9a-4c7b-8023-606e9c24f81c";
		public const string InnerSanctumRoom1_skeleton4 = "8f3bcdaa-ee5d-4086-b390-7c18c5ec7406";
		public const string InnerSanctumRoom1_skeleton5 = "bf8c3d18-0440-4a7f-a05b-5784fbd76721";

		/// <summary>
		/// Room 2 has seven entries and continues the numbering from room 1.
		/// </summary>
		public const string InnerSanctumRoom2_skeleton6 = "ae676f38-a1de-483b-80ad-2601c8fd0a37";
		public const string InnerSanctumRoom2_skeleton7 = "ce3b45b8-ee1f-4b7b-b98a-1639f55aabfe";
		public const string InnerSanctumRoom2_skeleton8 = "162f99e3-3269-43aa-b9bb-229bd2051d09";
		public const string InnerSanctumRoom2_skeleton9 = "9fe1e896-400a-418c-be8e-3f9a62d876be";
		public const string InnerSanctumRoom2_skeleton10 = "03a55d2c-2368-43c1-a639-41f85f3f561e";
		public const string InnerSanctumRoom2_skeleton11 = "f14051eb-720e-4fdc-a980-5fcdfdd653d3";
		public const string InnerSanctumRoom2_skeleton12 = "75819886-acea-43f4-900f-af996e94d642";

		/// <summary>
		/// Room 3 also has seven entries, ending the sequence at 19.
		/// </summary>
		public const string InnerSanctumRoom3_skeleton13 = "8e06d6a7-97c0-4352-8771-b9c4376f26e1";
		public const string InnerSanctumRoom3_skeleton14 = "43304752-02a2-4c34-8540-1784e2d9872d";
		public const string InnerSanctumRoom3_skeleton15 = "55efdb6d-a975-4c42-9685-71bdaa067ec7";
		public const string InnerSanctumRoom3_skeleton16 = "40a284a4-7478-47fc-985d-019d25bcabb3";
		public const string InnerSanctumRoom3_skeleton17 = "91aecff0-d6b2-40a9-83d7-345e4cd5e153";
		public const string InnerSanctumRoom3_skeleton18 = "cf61b913-eb2f-4a29-bfe0-74765db66cb5";
		public const string InnerSanctumRoom3_skeleton19 = "ad60fc21-351d-43eb-a90e-36e3edf841fd";


	}
}
