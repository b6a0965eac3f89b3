/*
 * Pairs a typed value with a cloud object name and property. When asked to push a new value, it
 * posts a set request over the message system.
 */
using CloudMineSDK.Model;
using Sugar.Common;

namespace Sugar.Services.CloudMine.CloudMineObjects
{
    public abstract class CloudMineObject< T > : CMObject
    {
        protected string objectName;
        protected string property;

        public T Value {get; protected set;}
        
        protected abstract void SetIdentifiers();
        
        public CloudMineObject( T value )
        {
            // The subclass override runs before the subclass constructor body, so it must set the
            // identifiers without relying on that body. The initial value is stored but not sent.
            SetIdentifiers();
            SetValue( value, false );
        }
        
        public void SetValue( T value, bool updateCloud )
        {
            Value = value;

            if( updateCloud )
            {
                UpdateCloud();    
            }
        }
        
        private void UpdateCloud()
        {
            string valueString = GetValueString();
            
            SetCloudMineObjectTransport transport = 
                new SetCloudMineObjectTransport( objectName, property, valueString );
            
            Messages.Post<SetCloudMineObjectTransport>( MessageType.CloudMine, CloudMineMessage.SetCloudObject, transport );
        }
        
        protected virtual string GetValueString()
        {
            string valueString = string.Empty;
            
            // A null value is sent as an empty string; otherwise ToString is used, so an int 5
            // becomes "5".
            if( Value != null )
            {
                valueString = Value.ToString(); 
            }
            
            
            return valueString;
        }
    }
}
