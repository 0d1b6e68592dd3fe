/*
 * Russian address serialized by XmlSerializer as a set of attributes on one element; each property
 * is a plain string over a private field and is written under its Cyrillic attribute name. A null
 * property produces no attribute, so only the filled parts of the address appear. The root name
 * АдрРФТип applies only when the type is serialized on its own; nested under АдрРФ in the member
 * classes, the parent's XmlElement name is used instead.
 */
using System.Xml.Serialization;
using System;


namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [Serializable]
    [XmlRootAttribute("АдрРФТип", Namespace = "", IsNullable = true)]
    public class AddressType
    {
        private string _zipcode;
        private string _regioncode;
        private string _district;
        private string _city;
        private string _locality;
        private string _street;
        private string _house;
        private string _building;
        private string _apartment;

        /// <summary>
        /// A string keeps any leading zeros in the index that a numeric type would drop.
        /// </summary>
        [XmlAttribute("Индекс")]
        public string ZipCode
        {
            get { return _zipcode; }
            set { _zipcode = value; }
        }

        /// <summary>
        /// Also a string, so a region code with a leading zero is written as given.
        /// </summary>
        [XmlAttribute("КодРегион")]
        public string RegionCode
        {
            get { return _regioncode; }
            set { _regioncode = value; }
        }

        [XmlAttribute("Район")]
        public string District
        {
            get { return _district; }
            set { _district = value; }
        }

        [XmlAttribute("Город")]
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        [XmlAttribute("НаселПункт")]
        public string Locality
        {
            get { return _locality; }
            set { _locality = value; }
        }

        [XmlAttribute("Улица")]
        public string Street
        {
            get { return _street; }
            set { _street = value; }
        }

        [XmlAttribute("Дом")]
        public string House
        {
            get { return _house; }
            set { _house = value; }
        }

        [XmlAttribute("Корпус")]
        public string Building
        {
            get { return _building; }
            set { _building = value; }
        }

        [XmlAttribute("Кварт")]
        public string Apartment
        {
            get { return _apartment; }
            set { _apartment = value; }
        }
    }
}
