/*
 * Reads assessment results from SIMS and exports a result-component message to a file. GetResults
 * loads one student's history for one aspect and wraps each SIMS result in the local Result type.
 * Write prepares an assessment message with the LEARNERASSESSMENTRESULT parameter options, exports
 * a fixed ASSESSMENTRESULTCOMPONENT request through it and saves the reply as XML in the working
 * directory.
 */
using System;
using System.Collections.Generic;
using SIMS.Processes;

namespace LanvaRa.Assessment
{
    public class Results
    {
        public Results()
        { 
            
        }

        public static List<Result> GetResults(int studentId, int aspectId)
        {
             List<Result> results = new List<Result>();
             // Any exception ends the loop silently and the results gathered so far are returned,
             // so an empty list can mean either no results or a failed load.
             try
             {
                 SIMS.Processes.ResultHistory resultHistory = new SIMS.Processes.ResultHistory();
                 resultHistory.GetResultHistory(studentId, aspectId);

                 foreach (SIMS.Entities.Result r in resultHistory.ResultsAttribute.Value)
                 {
                     results.Add(new Result(r));
                 }
             }
             catch (Exception)
             {
             }

             return results;
        }

        public void Write()
        {
            try
            {
                SIMS.Processes.ThirdParty.SIMSAssessmentMessage courseTypeMessage = new SIMS.Processes.ThirdParty.SIMSAssessmentMessage();
                // GetParamOptions runs on this instance before Export, and the request built below
                // is exported through the same prepared instance.
                courseTypeMessage.GetParamOptions("LEARNERASSESSMENTRESULT");

                System.Xml.XmlDocument messageToSend = new System.Xml.XmlDocument();
                // The header IDs are fixed literals, and RequestParameters is empty, so the query
                // carries no filter.
                messageToSend.LoadXml(@"<SIMSAssessmentMessage> 
                                    <Header> 
                                            <MessageType>REQUEST</MessageType>                                
                                            <MessageID>895339910C94496AAD7C8C16C5E8F3CE</MessageID> 
                                            <SourceID>PartnerTest</SourceID>                                    
                                            <DestinationID>A7BCF7D4E4224965A153A3EDA4243601 </DestinationID> 
                                  </Header> 
                                  <QueryObject Type=""ASSESSMENTRESULTCOMPONENT""> 
                                    <RequestParameters /> 
                                  </QueryObject> 
                                </SIMSAssessmentMessage>");
                System.Xml.XmlDocument messageToProcess = courseTypeMessage.Export(messageToSend);

                // The relative name resolves against the current working directory, and an
                // existing file of that name is overwritten. Any failure is only printed.
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create("ass output.xml"))
                {
                    messageToProcess.WriteContentTo(writer);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
