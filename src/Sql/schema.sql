-- The DorlaNia payment database on PostgreSQL: its tables, and one function for each stored
-- procedure that the repositories call, under the procedure's name and with its parameter names.
-- A filter parameter sent as NULL matches all rows. Inside the functions a bare name is the
-- parameter (#variable_conflict use_variable) and table columns are qualified.
-- Status codes: a top-up is P pending, A approved or R rejected; a transaction P pending,
-- S success, F failed or R refunded.

CREATE TABLE users (
    userid bigserial PRIMARY KEY,
    usercode text NOT NULL UNIQUE,
    username text NOT NULL,
    mobile text NOT NULL,
    email text,
    usertype int NOT NULL,
    parentid bigint,
    agencyid bigint,
    status text
);

CREATE TABLE clientconfigs (
    id bigserial PRIMARY KEY,
    userid bigint NOT NULL REFERENCES users,
    serviceid bigint NOT NULL,
    returnurl text NOT NULL,
    callbackurl text NOT NULL,
    apikey text,
    ipaddress text,
    isactive boolean NOT NULL DEFAULT true,
    isdeleted boolean NOT NULL DEFAULT false,
    createdon timestamptz NOT NULL DEFAULT now(),
    lastmodifiedon timestamptz,
    createdby text,
    lastmodifiedby text
);

CREATE TABLE partneroutlets (
    id bigserial PRIMARY KEY,
    partnerid bigint NOT NULL,
    outletid text,
    remarks text,
    responsedata text,
    createdon timestamptz NOT NULL DEFAULT now()
);

CREATE TABLE transactions (
    tranid bigserial PRIMARY KEY,
    partnerid bigint NOT NULL,
    serviceid int,
    tranreference text,
    tranreference1 text,
    trandesc text,
    tranamount numeric(18, 2) NOT NULL,
    tranfee numeric(18, 2) NOT NULL,
    agencycomm numeric(18, 2) NOT NULL,
    udf1 text,
    udf2 text,
    udf3 text,
    udf4 text,
    udf5 text,
    udf6 text,
    status text NOT NULL,
    tranvia text,
    sessionid text,
    dmtslipref text,
    iscomm boolean NOT NULL DEFAULT false,
    userby text,
    reason text,
    refundby text,
    refundmode text,
    createdon timestamptz NOT NULL DEFAULT now(),
    updatedon timestamptz
);

CREATE TABLE topups (
    topupid bigserial PRIMARY KEY,
    partnerid bigint NOT NULL,
    amount numeric(18, 2) NOT NULL,
    charge numeric(18, 2) NOT NULL DEFAULT 0,
    topupmode int,
    beneaccount text,
    benebank text,
    depbank text,
    depbankbranch text,
    depositdate date,
    tranref text,
    remarks text,
    status text NOT NULL,
    filepath text,
    userby text,
    serviceid int,
    orderid text,
    initiateid text,
    paymentlink text,
    redirecturi text,
    reason text,
    banktxnno text,
    branchcode text,
    action text,
    createdon timestamptz NOT NULL DEFAULT now(),
    updatedon timestamptz
);

CREATE FUNCTION usp_clientConfig(usercode text)
RETURNS TABLE ("Id" bigint, "UserId" bigint, "ServiceId" bigint, "ReturnUrl" text, "CallbackUrl" text,
               "ApiKey" text, "IpAddress" text, "IsActive" boolean, "IsDeleted" boolean,
               "CreatedOn" timestamptz, "LastModifiedOn" timestamptz, "CreatedBy" text,
               "LastModifiedBy" text, "UserCode" text)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT c.id, c.userid, c.serviceid, c.returnurl, c.callbackurl, c.apikey, c.ipaddress, c.isactive,
           c.isdeleted, c.createdon, c.lastmodifiedon, c.createdby, c.lastmodifiedby, u.usercode
    FROM clientconfigs c
    JOIN users u ON u.userid = c.userid
    WHERE u.usercode = usercode AND NOT c.isdeleted
    ORDER BY c.id;
END $$;

CREATE FUNCTION usp_addpartneroutletid(partnerid bigint, outletid text, remarks text, "responseData" text)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    INSERT INTO partneroutlets (partnerid, outletid, remarks, responsedata)
    VALUES (partnerid, outletid, remarks, "responseData");
END $$;

CREATE FUNCTION usp_listpartneroutletid(partnerid bigint)
RETURNS TABLE ("PartnerId" bigint, "OutletId" text, "Remarks" text, "ResponseData" text)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT o.partnerid, o.outletid, o.remarks, o.responsedata
    FROM partneroutlets o
    WHERE o.partnerid = partnerid
    ORDER BY o.id;
END $$;

-- Inserts under tranid when one is given, else under a new id; returns the id.
CREATE FUNCTION usp_trannew(INOUT tranid bigint, "partnerId" bigint, serviceid int, tranreference text,
                            tranreference1 text, trandesc text, tranamount numeric, tranfee numeric,
                            agencycomm numeric, udf1 text, udf2 text, udf3 text, udf4 text, udf5 text,
                            udf6 text, status text, tranvia text, sessionid text, dmtslipref text)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    INSERT INTO transactions (tranid, partnerid, serviceid, tranreference, tranreference1, trandesc,
                              tranamount, tranfee, agencycomm, udf1, udf2, udf3, udf4, udf5, udf6, status,
                              tranvia, sessionid, dmtslipref)
    VALUES (COALESCE(tranid, nextval('transactions_tranid_seq')), "partnerId", serviceid, tranreference,
            tranreference1, trandesc, tranamount, tranfee, agencycomm, udf1, udf2, udf3, udf4, udf5, udf6,
            COALESCE(status, 'P'), tranvia, sessionid, dmtslipref)
    RETURNING transactions.tranid INTO tranid;
END $$;

-- A value sent as NULL leaves its column as it is.
CREATE FUNCTION usp_tranupdatestatus(tranid bigint, tranreference text, tranreference1 text, trandesc text,
                                     udf1 text, udf2 text, udf3 text, udf4 text, udf5 text, status text,
                                     iscomm boolean, userby text)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE transactions t
    SET tranreference = COALESCE(tranreference, t.tranreference),
        tranreference1 = COALESCE(tranreference1, t.tranreference1),
        trandesc = COALESCE(trandesc, t.trandesc),
        udf1 = COALESCE(udf1, t.udf1),
        udf2 = COALESCE(udf2, t.udf2),
        udf3 = COALESCE(udf3, t.udf3),
        udf4 = COALESCE(udf4, t.udf4),
        udf5 = COALESCE(udf5, t.udf5),
        status = COALESCE(status, t.status),
        iscomm = COALESCE(iscomm, t.iscomm),
        userby = COALESCE(userby, t.userby),
        updatedon = now()
    WHERE t.tranid = tranid;
END $$;

CREATE FUNCTION usp_tranrefund(tranid bigint, tranreference text, reason text, refundby text, refundmode text)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE transactions t
    SET status = 'R', reason = reason, refundby = refundby, refundmode = refundmode, updatedon = now()
    WHERE t.tranid = tranid AND (tranreference IS NULL OR t.tranreference = tranreference);
END $$;

CREATE FUNCTION usp_GetTransactionStatus("transactionId" bigint, "transactionReference" text)
RETURNS TABLE ("TransactionId" bigint, "TransactionReference" text, "TranAmount" numeric, "Status" text)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT t.tranid, t.tranreference, t.tranamount, t.status
    FROM transactions t
    WHERE ("transactionId" IS NULL OR t.tranid = "transactionId")
      AND ("transactionReference" IS NULL OR t.tranreference = "transactionReference")
    ORDER BY t.tranid;
END $$;

CREATE FUNCTION usp_listuser(userid bigint, usercode text, usertype int, parentid bigint, status text)
RETURNS TABLE ("UserId" bigint, "UserCode" text, "UserName" text, "Mobile" text, "Email" text, "UserType" int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT u.userid, u.usercode, u.username, u.mobile, u.email, u.usertype
    FROM users u
    WHERE (userid IS NULL OR u.userid = userid)
      AND (usercode IS NULL OR u.usercode = usercode)
      AND (usertype IS NULL OR u.usertype = usertype)
      AND (parentid IS NULL OR u.parentid = parentid)
      AND (status IS NULL OR u.status = status)
    ORDER BY u.userid;
END $$;

-- The approved top-ups less the amount and fee of the transactions that are neither failed nor refunded.
CREATE FUNCTION usp_getpartnerbalance(partnerid bigint)
RETURNS TABLE ("PartnerId" bigint, "AvailBalance" numeric)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT partnerid,
           COALESCE((SELECT sum(p.amount) FROM topups p WHERE p.partnerid = partnerid AND p.status = 'A'), 0)
           - COALESCE((SELECT sum(t.tranamount + t.tranfee) FROM transactions t
                       WHERE t.partnerid = partnerid AND t.status NOT IN ('F', 'R')), 0);
END $$;

-- A NULL topupid inserts a new top-up, a given one updates that top-up (a value sent as NULL leaves
-- its column as it is); either way the id is returned.
CREATE FUNCTION usp_partnertopuprequest(INOUT topupid bigint, partnerid bigint, amount numeric, topupmode int,
                                        beneaccount text, benebank text, depbank text, depbankbranch text,
                                        depositdate timestamptz, tranref text, remarks text, status text,
                                        filepath text, userby text, serviceid int, orderid text,
                                        "initiateId" text DEFAULT NULL, "paymentLink" text DEFAULT NULL,
                                        "redirectUri" text DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF topupid IS NULL THEN
        INSERT INTO topups (partnerid, amount, topupmode, beneaccount, benebank, depbank, depbankbranch,
                            depositdate, tranref, remarks, status, filepath, userby, serviceid, orderid,
                            initiateid, paymentlink, redirecturi)
        VALUES (partnerid, amount, topupmode, beneaccount, benebank, depbank, depbankbranch, depositdate,
                tranref, remarks, COALESCE(status, 'P'), filepath, userby, serviceid, orderid, "initiateId",
                "paymentLink", "redirectUri")
        RETURNING topups.topupid INTO topupid;
    ELSE
        UPDATE topups t
        SET partnerid = COALESCE(partnerid, t.partnerid),
            amount = COALESCE(amount, t.amount),
            topupmode = COALESCE(topupmode, t.topupmode),
            beneaccount = COALESCE(beneaccount, t.beneaccount),
            benebank = COALESCE(benebank, t.benebank),
            depbank = COALESCE(depbank, t.depbank),
            depbankbranch = COALESCE(depbankbranch, t.depbankbranch),
            depositdate = COALESCE(depositdate, t.depositdate),
            tranref = COALESCE(tranref, t.tranref),
            remarks = COALESCE(remarks, t.remarks),
            status = COALESCE(status, t.status),
            filepath = COALESCE(filepath, t.filepath),
            userby = COALESCE(userby, t.userby),
            serviceid = COALESCE(serviceid, t.serviceid),
            orderid = COALESCE(orderid, t.orderid),
            initiateid = COALESCE("initiateId", t.initiateid),
            paymentlink = COALESCE("paymentLink", t.paymentlink),
            redirecturi = COALESCE("redirectUri", t.redirecturi),
            updatedon = now()
        WHERE t.topupid = topupid;
    END IF;
END $$;

-- The top-ups of the partners whose parent is parentid; reptype, the report's type, has one report only.
CREATE FUNCTION usp_listpartnertopuptransferrep(topupid bigint, partnerid bigint, parentid bigint, usercode text,
                                                status text, fromdate timestamptz, todate timestamptz,
                                                reptype text)
RETURNS TABLE ("TopupId" bigint, "Amount" numeric, "Charge" numeric, "Reason" text, "Remarks" text,
               "BankTranRef" text, "Status" text, "StatusName" text, "BeneBank" text, "BeneAccount" text)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT t.topupid, t.amount, t.charge, t.reason, t.remarks, t.banktxnno, t.status,
           CASE t.status WHEN 'P' THEN 'Pending' WHEN 'A' THEN 'Approved' WHEN 'R' THEN 'Rejected' END,
           t.benebank, t.beneaccount
    FROM topups t
    LEFT JOIN users u ON u.userid = t.partnerid
    WHERE (topupid IS NULL OR t.topupid = topupid)
      AND (partnerid IS NULL OR t.partnerid = partnerid)
      AND (parentid IS NULL OR u.parentid = parentid)
      AND (usercode IS NULL OR u.usercode = usercode)
      AND (status IS NULL OR t.status = status)
      AND (fromdate IS NULL OR t.depositdate >= fromdate::date)
      AND (todate IS NULL OR t.depositdate <= todate::date)
    ORDER BY t.topupid;
END $$;

CREATE FUNCTION usp_getpartnertopupbyorderid(orderid text)
RETURNS TABLE ("TopupId" bigint, "PartnerId" bigint, "Amount" numeric, "OrderId" text, "Status" text)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT t.topupid, t.partnerid, t.amount, t.orderid, t.status
    FROM topups t
    WHERE t.orderid = orderid
    ORDER BY t.topupid;
END $$;

-- Applies the bank's record of the deposit to the partner's top-up (a value sent as NULL leaves its
-- column as it is) and replies for the updated top-up, or with code 001 when none matched.
CREATE FUNCTION usp_topupautofrombankv2(topupid bigint, partnerid bigint, amount numeric, topupmode int,
                                        beneaccount text, benebankname text, depositerbank text,
                                        depositerbankbranch text, txnref text, depositdate timestamptz,
                                        remarks text, reason text, banktxnno text, branchcode text,
                                        status text, userby text, action text)
RETURNS TABLE ("ResponseCode" text, "TrackingId" bigint, "ResponseUserCode" text, "ResponseMessage" text)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    UPDATE topups t
    SET amount = COALESCE(amount, t.amount),
        topupmode = COALESCE(topupmode, t.topupmode),
        beneaccount = COALESCE(beneaccount, t.beneaccount),
        benebank = COALESCE(benebankname, t.benebank),
        depbank = COALESCE(depositerbank, t.depbank),
        depbankbranch = COALESCE(depositerbankbranch, t.depbankbranch),
        tranref = COALESCE(txnref, t.tranref),
        depositdate = COALESCE(depositdate, t.depositdate),
        remarks = COALESCE(remarks, t.remarks),
        reason = COALESCE(reason, t.reason),
        banktxnno = COALESCE(banktxnno, t.banktxnno),
        branchcode = COALESCE(branchcode, t.branchcode),
        status = COALESCE(status, t.status),
        userby = COALESCE(userby, t.userby),
        action = COALESCE(action, t.action),
        updatedon = now()
    WHERE t.topupid = topupid AND t.partnerid = partnerid
    RETURNING '000'::text, t.topupid, t.userby, 'Topup Updated Successfully'::text;
    IF NOT FOUND THEN
        RETURN QUERY SELECT '001'::text, topupid, userby, 'Topup not found'::text;
    END IF;
END $$;

-- The gateway top-ups, those with an order id.
CREATE FUNCTION usp_listrazorpaypartnertopup(topupid bigint, partnerid bigint, parentid bigint, usercode text,
                                             status text, benebank text, fromdate timestamptz,
                                             todate timestamptz, "orderId" text, "agencyId" bigint)
RETURNS TABLE ("TopupId" bigint, "PartnerId" bigint, "UserCode" text, "Amount" numeric, "BeneBank" text,
               "OrderId" text, "Status" text, "DepositDate" timestamp)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT t.topupid, t.partnerid, u.usercode, t.amount, t.benebank, t.orderid, t.status, t.depositdate::timestamp
    FROM topups t
    LEFT JOIN users u ON u.userid = t.partnerid
    WHERE t.orderid <> ''
      AND (topupid IS NULL OR t.topupid = topupid)
      AND (partnerid IS NULL OR t.partnerid = partnerid)
      AND (parentid IS NULL OR u.parentid = parentid)
      AND (usercode IS NULL OR u.usercode = usercode)
      AND (status IS NULL OR t.status = status)
      AND (benebank IS NULL OR t.benebank = benebank)
      AND (fromdate IS NULL OR t.depositdate >= fromdate::date)
      AND (todate IS NULL OR t.depositdate <= todate::date)
      AND ("orderId" IS NULL OR t.orderid = "orderId")
      AND ("agencyId" IS NULL OR u.agencyid = "agencyId")
    ORDER BY t.topupid;
END $$;

CREATE FUNCTION usp_GetPgInitiateInfo("initiateId" text)
RETURNS TABLE ("InitiateId" text, "TopupId" bigint, "PartnerId" bigint, "Amount" numeric, "OrderId" text,
               "PaymentLink" text, "RedirectUri" text, "Status" text)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT t.initiateid, t.topupid, t.partnerid, t.amount, t.orderid, t.paymentlink, t.redirecturi, t.status
    FROM topups t
    WHERE t.initiateid = "initiateId"
    ORDER BY t.topupid;
END $$;
