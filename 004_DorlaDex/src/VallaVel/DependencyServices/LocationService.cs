/*
 * Registers a Xamarin.Forms dependency that hands the location-access check and the
 * location-required message to LocationHelper, with no logic of its own.
 */
using System;
using VallaVel;
using VallaVel.Helpers;
using DalviZo.Interfaces;
using DorlaDex;

[assembly: Xamarin.Forms.Dependency(typeof(VallaVel.DependencyServices.LocationService))]
namespace VallaVel.DependencyServices
{
    public class LocationService : ILocationService
    {
        public async System.Threading.Tasks.Task<bool> HasLocationAccess()
        {
            return await LocationHelper.HasLocationAccess();
        }

        public void ShowLocationRequiredMessage()
        {
            LocationHelper.ShowLocationRequiredMessage();
        }
    }
}
