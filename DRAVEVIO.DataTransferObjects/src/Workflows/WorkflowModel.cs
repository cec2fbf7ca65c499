namespace DRAVEVIO.DataTransferObjects.Workflows
{
    using System.Collections.Generic;

    /// <summary>
    /// Workflow object
    /// </summary>
    public class WorkflowModel
    {
        /// <summary>
        /// Execution id of the workflow
        /// </summary>
        public string ExecutionID;

        /// <summary>
        /// Parent node of the configuration
        /// </summary>
        public WorkflowNodeModel ParentNode { get; set; }
    }

    /// <summary>
    /// Workflow node model
    /// </summary>
    public class WorkflowNodeModel
    {
        /// <summary>
        /// Database ID of the node
        /// </summary>
        public int NodeID { get; set; }

        /// <summary>
        /// Execution type of the node
        /// </summary>
        public int ExecutionTypeID { get; set; }

        /// <summary>
        /// Execution method name
        /// </summary>
        public string ExecutionMethod { get; set; }

        /// <summary>
        /// Indicates whether to skip the execution on error of previous method
        /// </summary>
        public bool IsSkipOnError { get; set; }

        /// <summary>
        /// Execution method configuration
        /// </summary>
        public string MethodConfiguration { get; set; }

        /// <summary>
        /// Child nodes of the current node
        /// </summary>
        public IList<WorkflowNodeModel> ChildNodes { get; set; }
    }
}
