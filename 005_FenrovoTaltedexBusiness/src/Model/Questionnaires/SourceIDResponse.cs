/*
 * Pairs a source ID with a response. The ID is fixed after construction, while the response can
 * still be changed by code in the same assembly.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class SourceIDResponse
    {
        public SourceIDResponse(int sourceID, String response)
        {
            this.SourceID = sourceID;
            this.Response = response;
        }

        public int SourceID
        {
            get;
            private set;
        }

        public String Response
        {
            get;
            internal set;
        }
    }
}
