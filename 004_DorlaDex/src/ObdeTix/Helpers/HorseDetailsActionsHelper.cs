/*
 * Builds the ordered list of actions a user may take on a horse's details. Three actions are open
 * to everyone, two depend on the user's authorizations and the horse, and five more are always
 * appended.
 */
using System.Collections.Generic;
using DalviZo;

namespace ObdeTix.Helpers
{
    public static class HorseDetailsActionsHelper
    {
        public enum HorseActionType
        {
            Transportations,
            Vaccinations,
            AddPictureOfAHorse,
            ReportAHorseFatality,
            UploadHorseMedicationForms,
            ConsultHorseDetailsRecord,
            SuggestionOnAHorseRecord,
            PonyMeasurement,
            EHV1PCRTest,
            HorseCheckIn,
            CheckOutFromEvent,
            OCHorseCheckout,
            PersonsAssociated,
            Temperature,
            SelfCertificationForm,
        }

        /// <summary>
        /// The order of the returned list is the order of the Add calls. A user holding both
        /// authorizations, viewing a horse without the grandfather right, gets 10 actions; a user
        /// holding neither gets 8. Transportations, AddPictureOfAHorse, ReportAHorseFatality,
        /// UploadHorseMedicationForms and OCHorseCheckout are never returned here.
        /// </summary>
        public static List<HorseActionType> GetHorseActionTypes(UserService userService, Horse horse)
        {
            List<HorseActionType> allHorseActions = new List<HorseActionType>()
            {
                HorseActionType.PersonsAssociated,          //Everyone can enter new person
                HorseActionType.ConsultHorseDetailsRecord,  //Everyone can consult the TcLog
                HorseActionType.SuggestionOnAHorseRecord    //Everyone can add suggestion on the horse (especially Organizing committee)
            };

            // Needs both the CanMeasurePony authorization and a horse that lacks the grandfather
            // right.
            if (userService.HasAuthorization(UserAuthorization.CanMeasurePony) && !horse.HasGrandfatherRight)
                allHorseActions.Add(HorseActionType.PonyMeasurement);                //Allow Officials and Age Control to measure Ponies

            if (userService.HasAuthorization(UserAuthorization.CanVaccinate))
                allHorseActions.Add(HorseActionType.Vaccinations);                

            allHorseActions.Add(HorseActionType.Temperature);

            allHorseActions.Add(HorseActionType.SelfCertificationForm);
                
            allHorseActions.Add(HorseActionType.EHV1PCRTest);
            allHorseActions.Add(HorseActionType.HorseCheckIn);
            allHorseActions.Add(HorseActionType.CheckOutFromEvent);

            return allHorseActions;
        }

        /// <summary>
        /// Ignores the horse and returns true for every call.
        /// </summary>
        public static bool ShowAutoPCRTestButton(Horse horse)
        {
            return true;
        }
    }
}
