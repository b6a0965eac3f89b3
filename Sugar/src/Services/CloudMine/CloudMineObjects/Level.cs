namespace Sugar.Services.CloudMine.CloudMineObjects
{
    /// <summary>
    /// Player level, stored in the "level" property of the "_dorrivio_level" object.
    /// </summary>
    public class Level : CloudMineObject < int >
    {
        
        public Level( int value ) : base( value )
        {
            
        }
        
        protected override void SetIdentifiers ()
        {
            objectName = "_dorrivio_level";
            property = "level";
        }    
    }
}
