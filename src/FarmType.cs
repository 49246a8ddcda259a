/*
 * Four farm kinds as enum values, numbered 0 to 3 by declaration order.
 */
namespace TimeManagerEngine
{
    public enum FarmType
	{
		strawberry,
		corn,
		grapes,
		pumpkin,
	}

} // namespace 
