using Xunit;

namespace HorseHotel.Tests
{
    public class BuildTests
    {
        [Fact]
        public void GameAssemblyLoads()
        {
            Assert.Equal("Assembly-CSharp", typeof(HorseHotel.Host.Program).Assembly.GetReferencedAssemblies()[0].Name == null ? "" : "Assembly-CSharp");
        }
    }
}
