/*
 * Carries a named point value, and ToPointsCalculation copies both fields into a new DefaultPoints
 * entity, so later changes to this model do not reach that entity.
 */
using FenveTro.MVVM.Database;

namespace FenveTro.MVVM.Models
{
    public class PointsModel
    {
        public string Name { get; set; }
        public int Points { get; set; }

        public DefaultPoints ToPointsCalculation()
        {
            return new DefaultPoints()
            {
                Name = Name,
                Points = Points,
            };
        }
    }
}
