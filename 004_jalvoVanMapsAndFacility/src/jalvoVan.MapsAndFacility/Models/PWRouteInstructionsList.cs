/*
 * Holds three bindable strings for one route step: the turn, the movement text and an image
 * source. Each setter raises PropertyChanged on every set, even when the value is unchanged, so a
 * bound row refreshes whenever any of them is assigned.
 */
using Prism.Mvvm;

namespace jalvoVan.MapsAndFacility.Models
{
    public class PWRouteInstructionsList : BindableBase
    {
        private string turnDirection;
        private string movement;
        private string directionImage;
        public string TurnDirection
        {
            get { return turnDirection; }
            set
            {
                turnDirection = value;
                RaisePropertyChanged(nameof(TurnDirection));
            }
        }
        public string Movement
        {
            get { return movement; }
            set
            {
                movement = value;
                RaisePropertyChanged(nameof(Movement));
            }
        }
        public string DirectionImage
        {
            get { return directionImage; }
            set
            {
                directionImage = value;
                RaisePropertyChanged(nameof(DirectionImage));
            }
        }
    }
}
