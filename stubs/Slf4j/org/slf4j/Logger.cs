// Stand-in for slf4j: org.slf4j.Logger, with the members part 006 calls (none yet).
namespace org.slf4j
{
	public interface Logger
	{
	}
}
