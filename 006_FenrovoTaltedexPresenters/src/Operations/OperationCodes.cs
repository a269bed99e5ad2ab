namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Otherwise known as Class-ul sau...
    /// Aici vom ingloba comenzile
    /// specifice pentru operatii. Se va folosi de 
    /// asemenea in operatie la partea de LinkTypeCode.
    /// </summary>
    public static class OperationCodes
    {
        /// <summary>
        /// Operatie de comanda.
        /// </summary>
        public const string TakeOrder = "TakeOrder";

        /// <summary>
        /// Operatie de comanda retail.
        /// </summary>
        public const string TakeRetailOrder = "TakeRetailOrder";

        /// <summary>
        /// Operatie de vanzare.
        /// </summary>
        public const string MakeSale = nameof(MakeSale);

        /// <summary>
        /// Operatie de returnare.
        /// </summary>
        public const string MakeReturn = nameof(MakeReturn);

        /// <summary>
        /// Primire chestionare
        /// </summary>
        public const string FillSurveys = nameof(FillSurveys);

        /// <summary>
        /// Primire chestionare
        /// </summary>
        public const string FillQuestionnaires = nameof(FillQuestionnaires);

        /// <summary>
        /// Navigare catre produse.
        /// </summary>
        public const string Products = nameof(Products);
    }
}
