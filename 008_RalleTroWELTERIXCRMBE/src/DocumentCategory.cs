/*
 * Describes a document category with a Guid ID, a name, an integer Weight and a SpecialHandling
 * string. Fixed Guids of the known categories are exposed as static readonly fields. Properties
 * are plain get/set with no checks. The copy constructor produces an independent duplicate, field
 * by field.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE
{
    public class DocumentCategory
    {
        /// <summary>
        /// Known category identifiers; compare them with ID using Guid equality, which does not
        /// depend on the letter case of these literals.
        /// </summary>
        public static readonly Guid TaxAccountsDocumentCategoryId = new Guid("693A636E-9BC7-4B22-8AC0-AF4CAB8BE02C");
        public static readonly Guid BookkeepingReportDocumentCategoryId = new Guid("F234C01A-D008-4E2C-9FE7-A5383A2DBA7F");
        public static readonly Guid LettersDocumentCategoryId = new Guid("3E9BDDAA-FA2C-4EBF-B155-7862CF8E8AD2");
        
        public static readonly Guid B2BDocumentCategoryId = new Guid("0D7A3C0D-4C72-47D9-98A3-889A4A0260C3");
        public static readonly Guid FSSAccountsDocumentCategoryId = new Guid("364be89d-b1cb-4596-93c7-0a495970b5a6");
        public static readonly Guid IONDocumentCategoryId = new Guid("e6e794d0-4119-4004-a48c-16292c4413c0");
        public static readonly Guid PFRAccountsDocumentCategoryId = new Guid("58715e60-84bf-4c7e-832a-9555af9ebc9e");
        public static readonly Guid LetterNODocumentCategoryId = new Guid("f0278581-24ae-4108-9925-d82e0e123e18");
        public static readonly Guid RosStatAccountsDocumentCategoryId = new Guid("dbf255bb-af1e-4a4b-8511-d6b4338defc1");
        public static readonly Guid RpnDocumentCategoryId = new Guid("50D0FA40-1B1A-46C1-ADB9-D03569F663DB");
        /// <summary>
        /// Категория документов о предоставлении сообщений
        /// </summary>
        public static readonly Guid ProvisionOfMessagesCategoryId = new Guid("91B4430C-6FFA-4a41-9709-850C376C4E4A");
        public static readonly Guid RosAlkoCategoryId = new Guid("0A495970-01C5-22A1-93C7-364BE89DB5A6");

        private Guid _id;
        private string _name;
        private int _weight;
        private string _specialHandling;

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        public string SpecialHandling
        {
            get { return _specialHandling; }
            set { _specialHandling = value; }
        }


        public DocumentCategory()
        {
        }

        /// <summary>
        /// Copies all four fields; since they are a Guid, an int and immutable strings, the copy
        /// shares no mutable state with the source. Any field added to the class must also be
        /// copied here, or copies will silently drop it. Passing null throws NullReferenceException
        /// on the first property read.
        /// </summary>
        public DocumentCategory(DocumentCategory documentCategory)
        {
            ID = documentCategory.ID;
            Name = documentCategory.Name;
            SpecialHandling = documentCategory.SpecialHandling;
            Weight = documentCategory.Weight;
        }
    }
}
