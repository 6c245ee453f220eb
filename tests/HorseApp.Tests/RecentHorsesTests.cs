using System.Linq;
using System.Threading.Tasks;
using DalviZo;
using Xunit;

namespace HorseApp.Tests
{
    // The recent horses list kept on the device: newest first, a horse opened again moves to the top.
    public class RecentHorsesTests
    {
        [Fact]
        public async Task HorsesConsultedWithinOneSecondKeepTheirOrder()
        {
            _ = TestEnvironment.App;
            var service = new HorseService(new HorseRepository());
            service.ClearRecentHorses();
            foreach (var (uid, name) in new[] { (2001, "Quintus du Bois"), (2002, "Bella Luna"), (2001, "Quintus du Bois") })
                await service.SaveRecentHorses(await API.HorseConsultation(new Horse { HorseUid = uid, Name = name }));

            var recent = await service.GetRecentHorses();
            Assert.Equal(new[] { 2001, 2002 }, recent.Values.Select(h => h.HorseUid));
        }
    }
}
