/*
 * Names the reports on offer, currently only the booking export.
 */
namespace RALVAVEX.GRSalas.BC
{
    public class EnumReport
    {
        public enum Report
        {
            ReservaToExcel
        }
    }
}
